/*
 * Checks what the callback hands to the stub api for DNS redirection, IP protection and SAML by
 * reading the fields the stub last recorded. xUnit builds a new class instance for each Fact, so
 * every test starts with its own api and callback from the constructor.
 */
using System.Net.Sockets;
using Core;
using Xunit;

public class CallbackTests
{
	private AnyConnectAPI api = new AnyConnectAPI();
	private MyAnyConnectAPICallback callback;

	public CallbackTests()
	{
		this.callback = new MyAnyConnectAPICallback(this.api);
	}

	[Fact]
	public void ChangeDnsRedirectionHandsSettingsAndStateToHost()
	{
		// The redirect flag is true, so ProtectionStateChangedHelper sets DnsState4 to Protected.
		// The IPv6 flag was never set on this new callback, so DnsState6 stays Unprotected.
		this.callback.ChangeDnsRedirection(AddressFamily.InterNetwork, true, new[] { "a" }, new uint[] { 7 }, new[] { "r" });
		AnyConnectAPI.DnsRedirection dns = this.api.Redirections[AddressFamily.InterNetwork];
		Assert.True(dns.Redirect);
		Assert.Equal(new[] { "a" }, dns.Whitelist);
		// Only 7 arrives because the tunnel pid is still 0. ChangeDnsRedirection appends that pid
		// only when it is nonzero.
		Assert.Equal(new uint[] { 7 }, dns.Pids);
		Assert.Equal(new[] { "r" }, dns.Resolvers);
		Assert.Equal(AnyConnectDnsProtectionState.Protected, this.api.DnsState4);
		Assert.Equal(AnyConnectDnsProtectionState.Unprotected, this.api.DnsState6);
	}

	[Fact]
	public void Ipv6SettingsReachHostAndReapplyLeavesThemAlone()
	{
		this.callback.ChangeDnsRedirection(AddressFamily.InterNetworkV6, true, new[] { "b" }, new uint[] { 8 }, new[] { "r6" });
		this.callback.SetKnownZsaPid(99);
		this.callback.IgnoreZScalerPIDImmediately();
		Assert.Equal(new uint[] { 8 }, this.api.Redirections[AddressFamily.InterNetworkV6].Pids);
		// An InterNetworkV6 call writes only the IPv6 key, so this IPv4 entry must come from the
		// reapply. Its Redirect is false because the IPv4 cache was never set.
		Assert.False(this.api.Redirections[AddressFamily.InterNetwork].Redirect);
		Assert.Equal(AnyConnectDnsProtectionState.Protected, this.api.DnsState6);
		Assert.Equal(AnyConnectDnsProtectionState.Unprotected, this.api.DnsState4);
	}

	[Fact]
	public void KnownPidReachesHostOnlyAfterReapply()
	{
		this.callback.ChangeDnsRedirection(AddressFamily.InterNetwork, true, null, new uint[] { 7 }, null);
		// A known pid of 0 adds nothing when settings are reapplied, so the pids stay {7}.
		this.callback.SetKnownZsaPid(0);
		this.callback.IgnoreZScalerPIDImmediately();
		Assert.Equal(new uint[] { 7 }, this.api.Redirections[AddressFamily.InterNetwork].Pids);
		Assert.Equal(AnyConnectAPI.ErcError.ERC_SUCCESS, this.callback.SetKnownZsaPid(42));
		// Setting the pid alone sends nothing new. Only the reapply below sends it, appended after
		// the cached pids: {7} + 42 = {7, 42}.
		Assert.Equal(new uint[] { 7 }, this.api.Redirections[AddressFamily.InterNetwork].Pids);
		this.callback.IgnoreZScalerPIDImmediately();
		Assert.Equal(new uint[] { 7, 42 }, this.api.Redirections[AddressFamily.InterNetwork].Pids);
	}

	[Fact]
	public void SwgProtectsOnlyWhenLicensedAndEnabled()
	{
		// IP state is licensed && enabled, so true && false gives Off. IpState6 is always a copy
		// of IpState4.
		this.callback.SwgStatsChanged(true, false);
		Assert.Equal(AnyConnectIpProtectionState.Off, this.api.IpState4);
		this.callback.SwgStatsChanged(true, true);
		Assert.Equal(AnyConnectIpProtectionState.Protected, this.api.IpState4);
		Assert.Equal(AnyConnectIpProtectionState.Protected, this.api.IpState6);
	}

	[Fact]
	public void SamlHandsUserOnlyWhenEnabledWithSession()
	{
		this.callback.SamlStateChanged(true, "org", new[] { new SamlSessionInfo { Username = "alice" } });
		Assert.True(this.api.SamlEnabled);
		Assert.Equal("org", this.api.SamlOrgId);
		Assert.Equal("alice", this.api.SamlUsername);
		// Disabled means a null username even though a session is passed. The orgId is still
		// handed on.
		this.callback.SamlStateChanged(false, "org", new[] { new SamlSessionInfo { Username = "alice" } });
		Assert.False(this.api.SamlEnabled);
		Assert.Null(this.api.SamlUsername);
	}
}
