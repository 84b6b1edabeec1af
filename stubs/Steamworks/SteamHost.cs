// The host side of the Steam stand-in, not part of Steam's API: one local user and a friend, Steam
// started or not, achievements, rich presence, played-with, overlay requests, lobbies and avatars
// still loading or not kept in memory. Callbacks and call results run at the next frame, as
// SteamAPI.RunCallbacks does; Reset clears it all.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public static class SteamHost
    {
        public const string personaName = "Player";
        internal const uint AvatarSize = 184;
        public static readonly CSteamID user = new CSteamID(76561198000000001);
        public static readonly CSteamID friend = new CSteamID(76561198000000002);

        /// <summary>Achievements set.</summary>
        public static readonly HashSet<string> achievements = new HashSet<string>();
        /// <summary>Times StoreStats was called.</summary>
        public static int statsStored;
        public static readonly Dictionary<string, string> richPresence = new Dictionary<string, string>();
        public static readonly List<CSteamID> playedWith = new List<CSteamID>();
        /// <summary>What the overlay was asked to show, in order.</summary>
        public static readonly List<string> overlay = new List<string>();
        public static readonly Dictionary<CSteamID, Lobby> lobbies = new Dictionary<CSteamID, Lobby>();
        /// <summary>Avatars not downloaded yet: no image handle is given.</summary>
        public static bool avatarsLoading;

        internal static bool on = true;
        internal static readonly Dictionary<ulong, Action<object>> calls = new Dictionary<ulong, Action<object>>();
        static readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();
        static readonly Queue<Action> pending = new Queue<Action>();
        static ulong lastCall;
        static ulong lastLobby = 109775240000000000;

        public sealed class Lobby
        {
            public readonly ELobbyType type;
            public readonly int maxMembers;
            internal readonly CSteamID owner;
            internal readonly List<CSteamID> members = new List<CSteamID>();

            internal Lobby(CSteamID owner, ELobbyType type, int maxMembers)
            {
                this.owner = owner;
                this.type = type;
                this.maxMembers = maxMembers;
                members.Add(owner);
            }
        }

        static SteamHost()
        {
            EngineHost.frameStarted += RunCallbacks;
            EngineHost.resetting += () =>
            {
                on = true;
                avatarsLoading = false;
                achievements.Clear();
                statsStored = 0;
                richPresence.Clear();
                playedWith.Clear();
                overlay.Clear();
                lobbies.Clear();
                calls.Clear();
                listeners.Clear();
                pending.Clear();
            };
        }

        /// <summary>Steam did not start: SteamManager.Initialized is false and API calls throw.</summary>
        public static void StartOff()
        {
            on = false;
        }

        /// <summary>A private lobby of two owned by the friend; full when another player is in it too.</summary>
        public static CSteamID FriendLobby(bool full = false)
        {
            CSteamID id = NewLobby(friend, ELobbyType.k_ELobbyTypePrivate, 2);
            if (full)
            {
                lobbies[id].members.Add(new CSteamID(76561198000000003));
            }
            return id;
        }

        /// <summary>The user accepts an invite into the lobby: GameLobbyJoinRequested_t at the next frame.</summary>
        public static void AcceptInvite(CSteamID lobby)
        {
            Later(() => Raise(new GameLobbyJoinRequested_t { m_steamIDLobby = lobby }));
        }

        internal static void Check()
        {
            if (!on)
            {
                throw new InvalidOperationException("Steamworks is not initialized.");
            }
        }

        internal static CSteamID NewLobby(CSteamID owner, ELobbyType type, int maxMembers)
        {
            CSteamID id = new CSteamID(++lastLobby);
            lobbies[id] = new Lobby(owner, type, maxMembers);
            return id;
        }

        internal static SteamAPICall_t NewCall()
        {
            return new SteamAPICall_t(++lastCall);
        }

        internal static void Later(Action action)
        {
            pending.Enqueue(action);
        }

        internal static void Listen<T>(Action<T> func)
        {
            Delegate listener;
            listeners.TryGetValue(typeof(T), out listener);
            listeners[typeof(T)] = Delegate.Combine(listener, func);
        }

        internal static void Raise<T>(T data)
        {
            Delegate listener;
            if (listeners.TryGetValue(typeof(T), out listener))
            {
                ((Action<T>)listener)(data);
            }
        }

        internal static void Complete(SteamAPICall_t call, object result)
        {
            Action<object> func;
            if (calls.TryGetValue(call.m_SteamAPICall, out func))
            {
                calls.Remove(call.m_SteamAPICall);
                func(result);
            }
        }

        static void RunCallbacks()
        {
            for (int count = pending.Count; count > 0; count--)
            {
                pending.Dequeue()();
            }
        }
    }
}
