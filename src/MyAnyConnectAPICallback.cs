/*
 * Implements a client API callback interface and holds per-address-family DNS redirection
 * settings, protection states and secure web gateway flags. Incoming calls either update this
 * state or forward to helper methods. The gateway license and enable flags are changed under the
 * protection-state lock.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using System.Threading;
using Core;

partial class MyAnyConnectAPICallback : IAnyConnectAPICallback
{
	unsafe private void* _context;

	private bool _redirectDns4;
	private bool _redirectDns6;
	private string[] _whitelistDns4;
	private string[] _whitelistDns6;
	private string[] _resolvers4;
	private string[] _resolvers6;
	private uint[] _pidsDns4;
	private uint[] _pidsDns6;
	private object _protectionStateLockObject;
	private object _swgLockObject;
	private object _dnsRedirectLock;
	private ulong _lastPolicySyncTime;
	private bool _beaconEnabled;
	private bool _swgLicensed;
	private bool _swgEnabled;
	private string _displayName;
    private string _regionName;
	private AnyConnectDnsProtectionState _protectionState4;
	private AnyConnectDnsProtectionState _protectionState6;
	private AnyConnectIpProtectionState _ipProtectionState4;
	private AnyConnectIpProtectionState _ipProtectionState6;
    private bool _ipProtectionConnectionFailed4;
    private bool _ipProtectionConnectionFailed6;
    private string _username;
    private bool _RespectCalranexTnd;
    private bool _DisableOnACVpn;
    private bool _SwgOrgConfig;
    private bool _SwgCommonConfig;
    private bool _SwgDeviceConfig;
    private string _customerNetworkProbeDomain;
    private bool _customerNetworkProbeRecurses;

	/// <summary>
	/// Holds the process ID recorded by SetKnownZsaPid, starting at 0 until one is set.
	/// </summary>
	private uint _zscalerTunnelPID = 0;

	public virtual int IgnoreZScalerPIDImmediately()
	{
		// Reapplies the current stored redirection settings for the IPv4 family only; the method
		// always returns 0.
		this.ChangeDnsRedirection(AddressFamily.InterNetwork, this._redirectDns4, this._whitelistDns4, this._pidsDns4, this._resolvers4);
		return 0;
	}

	public virtual AnyConnectAPI.ErcError SetKnownZsaPid(uint pid)
	{
        this._zscalerTunnelPID = pid;
		return AnyConnectAPI.ErcError.ERC_SUCCESS;
	}
	
	public virtual void SwgStatsChanged([MarshalAs(UnmanagedType.U1)] bool isLicensed, [MarshalAs(UnmanagedType.U1)] bool isEnabled)
	{
		// Both flags are set and the helper runs while the lock is held, so other code that takes
		// this lock never sees one flag updated without the other.
		Monitor.Enter(this._protectionStateLockObject);
		try
		{
			this._swgLicensed = isLicensed;
			this._swgEnabled = isEnabled;
			this.ProtectionStateChangedHelper();
		}
		finally
		{
			Monitor.Exit(this._protectionStateLockObject);
		}
	}

	public virtual void SamlStateChanged([MarshalAs(UnmanagedType.U1)] bool enabled, string orgId, SamlSessionInfo[] sessions)
	{
        this.SamlStateChangedHelper(enabled, orgId, sessions);
    }
}
