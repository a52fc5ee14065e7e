/*
 * Blocking player-info operations: friend add and delete report success as a bool, and lookups
 * return IUserInfo lists, with overloads adding page index and size.
 */
#region using

using System.Collections.Generic;

#endregion

namespace InsectsWarGame.Interface
{
    /// <summary>
    /// 玩家信息处理接口
    /// </summary>   
    public interface IUserInfoHandle
    {
        bool AddFriend(int LocalPlayerID, int TargetPlayerID);
        bool DeleteFriend(int FriendID);
        List<IUserInfo> GetUserInfos(int LocalPlayerID);
        List<IUserInfo> GetUserInfos(int LocalPlayerID, int PageIndex);
        List<IUserInfo> GetUserInfos(int LocalPlayerID, int PageIndex, int PageSize);
    }
}
