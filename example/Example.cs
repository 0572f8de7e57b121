// Does the host's part: creates the API stand-in and the callback, calls it, and prints what the host got.
using System;
using System.Net.Sockets;
using Core;

AnyConnectAPI api = new AnyConnectAPI();
MyAnyConnectAPICallback callback = new MyAnyConnectAPICallback(api);

void Print(string call)
{
	AnyConnectAPI.DnsRedirection dns = api.Redirections[AddressFamily.InterNetwork];
	Console.WriteLine($"{call}: redirect={dns.Redirect} whitelist=[{string.Join(",", dns.Whitelist)}] pids=[{string.Join(",", dns.Pids)}] resolvers=[{string.Join(",", dns.Resolvers)}]");
	Console.WriteLine($"  dns4={api.DnsState4} dns6={api.DnsState6} ip4={api.IpState4} ip6={api.IpState6} saml={api.SamlEnabled} org={api.SamlOrgId} user={api.SamlUsername}");
}

// The shown ChangeDnsRedirection caches these IPv4 settings, passes them to the api, and then
// recomputes the protection state. Print must come after this call, because its IPv4 indexer
// throws KeyNotFoundException until the api has an IPv4 entry.
callback.ChangeDnsRedirection(AddressFamily.InterNetwork, true, new[] { "corp.example" }, new uint[] { 100 }, new[] { "127.0.0.1" });
Print("ChangeDnsRedirection");
// Prints the ErcError value that the callback returns.
Console.WriteLine($"SetKnownZsaPid(4242): {callback.SetKnownZsaPid(4242)}");
callback.IgnoreZScalerPIDImmediately();
Print("IgnoreZScalerPIDImmediately");
callback.SwgStatsChanged(true, true);
Print("SwgStatsChanged(true, true)");
// SamlStateChangedHelper hands on only sessions[0].Username, and only when enabled is true and the
// array is not empty. Otherwise the api gets a null username.
callback.SamlStateChanged(true, "org-1", new[] { new SamlSessionInfo { Username = "alice" } });
Print("SamlStateChanged");
