/*
 * Authentication data links a user to an access token and its expiry time. A user carries profile
 * fields, three-state relation flags and an image. It can save itself into a data container, merge
 * another user into itself and have each relation flag set.
 */
using Fenralor.Utils.Data;
using UnityEngine;

namespace Fenralor.Utils.Users
{
    public interface IAuthenticationData
    {
        IUser User { get; }
        string AccessToken { get; }
        System.DateTime AccessTokenExpirationTime { get; }
    }
	
    public interface IUser
    {
        string FirstName { get; }
        string LastName { get; }
        string FullName { get; }
        string Gender{ get; }
        string AvatarURL { get; }
        string ID { get; }
        string Email { get; }
        int BirthYear { get; }
        UserBoolValue IsYou { get; }
        UserBoolValue IsFriend { get; }
        UserBoolValue IsBlocked { get; }
        bool IsFakeName { get; }
        Texture2D Image { get; }
        IDataContainer Save(IDataContainer dataContainer);
        void Aggregate(IUser user);
        void SetIsYou(UserBoolValue isYou);
        void SetIsFriend(UserBoolValue isFriend);
        void SetIsBlocked(UserBoolValue isBlocked);
    }
}
