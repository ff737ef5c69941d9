/*
 * A user service that exposes its login service. It fetches the current user, a user by ID or the
 * playing friends through callbacks; each has a cached counterpart, and ignoreCache defaults to
 * false. It also invites friends, creates or updates users by ID and saves.
 */
using System.Collections.Generic;
using Fenralor.Utils.ErrorHandling;
using Fenralor.Utils.Data;
using Fenralor.Utils.Services;
using Fenralor.Utils.Entities;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Platforms;
using UnityEngine;

namespace Fenralor.Utils.Users
{
    public delegate void GetUserHandler(bool success, IUser user);
    public delegate void GetUserListHandler(bool success, List<IUser> users);
    public delegate void InviteFriendsHandler(bool success, List<string> invitedFriends);

    /// <summary>
    /// UNKNOWN is kept apart from FALSE, so an unset relation is not read as a negative one.
    /// </summary>
    public enum UserBoolValue
    {
        TRUE,
        FALSE, //EXPLICITLY False user variable
        UNKNOWN
    }

    public interface IUserService : IService
    {
        ILoginService LoginService { get; }
        void GetCurrentUser(GetUserHandler callback, bool ignoreCache = false);
        IUser GetCachedCurrentUser();
        void GetUser(string userID, GetUserHandler callback, bool ignoreCache = false);
        IUser GetCachedUser(string userID);
        void GetPlayingFriends(GetUserListHandler callback, bool ignoreCache = false);
        List<IUser> GetCachedPlayingFriends();
        void InviteFriends(InviteFriendsHandler callback);
        /// <summary>
        /// Omitted arguments default to empty strings, -1 for the birth year, UNKNOWN for each
        /// relation flag, and no image.
        /// </summary>
        IUser UpdateOrCreateUser(string userID, string firstName = "", string avatarURL = "", string lastName = "", 
            string gender = "", string email = "", int birthYear = -1, UserBoolValue isYou = UserBoolValue.UNKNOWN, 
            UserBoolValue isFriend = UserBoolValue.UNKNOWN, UserBoolValue isBlocked = UserBoolValue.UNKNOWN,
            Texture2D image = null);
        void Save();
    }
}
