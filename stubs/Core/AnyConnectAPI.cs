// Stand-in for the host program's API: only what src/ uses. It keeps the last thing the callback
// handed it of each kind, so the example and the tests can read what the host got.
using System.Collections.Generic;
using System.Net.Sockets;
using System.Runtime.InteropServices;

namespace Core
{
	public enum AnyConnectDnsProtectionState { Unprotected, Protected }

	public enum AnyConnectIpProtectionState { Off, Protected }

	public class SamlSessionInfo
	{
		public string Username;
	}

	public interface IAnyConnectAPICallback
	{
		int IgnoreZScalerPIDImmediately();
		AnyConnectAPI.ErcError SetKnownZsaPid(uint pid);
		void SwgStatsChanged([MarshalAs(UnmanagedType.U1)] bool isLicensed, [MarshalAs(UnmanagedType.U1)] bool isEnabled);
		void SamlStateChanged([MarshalAs(UnmanagedType.U1)] bool enabled, string orgId, SamlSessionInfo[] sessions);
	}

	public class AnyConnectAPI
	{
		public enum ErcError { ERC_SUCCESS }

		public class DnsRedirection
		{
			public bool Redirect;
			public string[] Whitelist;
			public uint[] Pids;
			public string[] Resolvers;
		}

		public Dictionary<AddressFamily, DnsRedirection> Redirections = new Dictionary<AddressFamily, DnsRedirection>();
		public AnyConnectDnsProtectionState DnsState4, DnsState6;
		public AnyConnectIpProtectionState IpState4, IpState6;
		public bool SamlEnabled;
		public string SamlOrgId, SamlUsername;

		public void ChangeDnsRedirection(AddressFamily family, bool redirect, string[] whitelist, uint[] pids, string[] resolvers)
		{
			this.Redirections[family] = new DnsRedirection { Redirect = redirect, Whitelist = whitelist, Pids = pids, Resolvers = resolvers };
		}

		public void ProtectionStateChanged(AnyConnectDnsProtectionState dns4, AnyConnectDnsProtectionState dns6, AnyConnectIpProtectionState ip4, AnyConnectIpProtectionState ip6)
		{
			this.DnsState4 = dns4;
			this.DnsState6 = dns6;
			this.IpState4 = ip4;
			this.IpState6 = ip6;
		}

		public void SamlStateChanged(bool enabled, string orgId, string username)
		{
			this.SamlEnabled = enabled;
			this.SamlOrgId = orgId;
			this.SamlUsername = username;
		}
	}
}
