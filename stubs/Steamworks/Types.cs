// Stand-in for Steamworks.NET's ids, enums, callback structs and its Callback<T> and CallResult<T>:
// handlers run when the Steam stand-in (SteamHost) raises their event, at the next frame.
using System;

namespace Steamworks
{
    public struct CSteamID : IEquatable<CSteamID>
    {
        public ulong m_SteamID;

        public CSteamID(ulong ulSteamID)
        {
            m_SteamID = ulSteamID;
        }

        public bool Equals(CSteamID other)
        {
            return m_SteamID == other.m_SteamID;
        }

        public override bool Equals(object other)
        {
            return other is CSteamID && Equals((CSteamID)other);
        }

        public override int GetHashCode()
        {
            return m_SteamID.GetHashCode();
        }

        public override string ToString()
        {
            return m_SteamID.ToString();
        }

        public static bool operator ==(CSteamID x, CSteamID y)
        {
            return x.m_SteamID == y.m_SteamID;
        }

        public static bool operator !=(CSteamID x, CSteamID y)
        {
            return !(x == y);
        }
    }

    public struct SteamAPICall_t
    {
        internal ulong m_SteamAPICall;

        internal SteamAPICall_t(ulong value)
        {
            m_SteamAPICall = value;
        }
    }

    public struct AppId_t
    {
        internal uint m_AppId;

        public override string ToString()
        {
            return m_AppId.ToString();
        }

        public static explicit operator AppId_t(uint value)
        {
            return new AppId_t { m_AppId = value };
        }
    }

    public enum ELobbyType
    {
        k_ELobbyTypePrivate = 0
    }

    public enum EChatRoomEnterResponse
    {
        k_EChatRoomEnterResponseSuccess = 1,
        k_EChatRoomEnterResponseDoesntExist = 2,
        k_EChatRoomEnterResponseFull = 4
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0
    }

    public struct LobbyEnter_t
    {
        public ulong m_ulSteamIDLobby;
        public uint m_EChatRoomEnterResponse;
    }

    public struct GameLobbyJoinRequested_t
    {
        public CSteamID m_steamIDLobby;
    }

    public struct LobbyCreated_t
    {
        public ulong m_ulSteamIDLobby;
    }

    /// <summary>Its handler hears every T that Steam raises.</summary>
    public sealed class Callback<T>
    {
        public static Callback<T> Create(Action<T> func)
        {
            // Nothing unregisters the handler, unlike Steamworks.NET's Callback, which offers
            // Unregister.
            SteamHost.Listen(func);
            return new Callback<T>();
        }
    }

    /// <summary>Its handler hears the result of the one call it was set to.</summary>
    public sealed class CallResult<T>
    {
        readonly Action<T, bool> func;

        CallResult(Action<T, bool> func)
        {
            this.func = func;
        }

        public static CallResult<T> Create(Action<T, bool> func)
        {
            return new CallResult<T>(func);
        }

        public void Set(SteamAPICall_t hAPICall)
        {
            // The failure flag is always false, and an earlier handle stays registered, whereas
            // Steamworks.NET's Set cancels the call it held.
            SteamHost.calls[hAPICall.m_SteamAPICall] = result => func((T)result, false);
        }
    }
}
