using System.Linq;
using System.Net.Sockets;
using Core;

/// <summary>
/// The part that hands the callback's results to the host's API.
/// </summary>
public partial class MyAnyConnectAPICallback
{
	private AnyConnectAPI _api;

	public MyAnyConnectAPICallback(AnyConnectAPI api)
	{
		this._api = api;
		this._protectionStateLockObject = new object();
		this._swgLockObject = new object();
		this._dnsRedirectLock = new object();
	}

	/// <summary>
	/// Caches the settings of the given family, hands them to the host with the known tunnel
	/// process id excluded as well, then recomputes the protection state.
	/// </summary>
	public virtual void ChangeDnsRedirection(AddressFamily family, bool redirect, string[] whitelist, uint[] pids, string[] resolvers)
	{
		using (new CLRMutex(this._dnsRedirectLock))
		{
			if (family == AddressFamily.InterNetwork)
			{
				this._redirectDns4 = redirect;
				this._whitelistDns4 = whitelist;
				this._pidsDns4 = pids;
				this._resolvers4 = resolvers;
			}
			else if (family == AddressFamily.InterNetworkV6)
			{
				this._redirectDns6 = redirect;
				this._whitelistDns6 = whitelist;
				this._pidsDns6 = pids;
				this._resolvers6 = resolvers;
			}
			uint[] excluded = pids;
			if (this._zscalerTunnelPID != 0)
			{
				excluded = (pids ?? new uint[0]).Append(this._zscalerTunnelPID).ToArray();
			}
			this._api.ChangeDnsRedirection(family, redirect, whitelist, excluded, resolvers);
		}
		using (new CLRMutex(this._protectionStateLockObject))
		{
			this.ProtectionStateChangedHelper();
		}
	}

	/// <summary>
	/// Runs with _protectionStateLockObject held.
	/// </summary>
	private void ProtectionStateChangedHelper()
	{
		this._protectionState4 = this._redirectDns4 ? AnyConnectDnsProtectionState.Protected : AnyConnectDnsProtectionState.Unprotected;
		this._protectionState6 = this._redirectDns6 ? AnyConnectDnsProtectionState.Protected : AnyConnectDnsProtectionState.Unprotected;
		this._ipProtectionState4 = this._swgLicensed && this._swgEnabled ? AnyConnectIpProtectionState.Protected : AnyConnectIpProtectionState.Off;
		this._ipProtectionState6 = this._ipProtectionState4;
		this._api.ProtectionStateChanged(this._protectionState4, this._protectionState6, this._ipProtectionState4, this._ipProtectionState6);
	}

	private void SamlStateChangedHelper(bool enabled, string orgId, SamlSessionInfo[] sessions)
	{
		using (new CLRMutex(this._protectionStateLockObject))
		{
			this._username = enabled && sessions != null && sessions.Length > 0 ? sessions[0].Username : null;
			this._api.SamlStateChanged(enabled, orgId, this._username);
		}
	}
}
