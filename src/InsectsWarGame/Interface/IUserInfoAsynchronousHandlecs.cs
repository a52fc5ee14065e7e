/*
 * Coroutine forms of the player-info operations: each returns a non-generic IEnumerator that the
 * caller steps through, so no result comes back through the signature.
 */
#region using

using System.Collections.Generic;

#endregion

namespace InsectsWarGame.Interface
{
    /// <summary>
    /// 玩家信息异步处理接口
    /// </summary> 
    public interface IUserInfoAsynchronousHandlecs
    {
        System.Collections.IEnumerator AddFriendAsynchronous(int LocalPlayerID, int TargetPlayerID);
        System.Collections.IEnumerator DeleteFriendAsynchronous(int FriendID);
        System.Collections.IEnumerator GetUserInfosAsynchronous(int LocalPlayerID);
        System.Collections.IEnumerator GetUserInfosAsynchronous(int LocalPlayerID, int PageIndex);
        System.Collections.IEnumerator GetUserInfosAsynchronous(int LocalPlayerID, int PageIndex, int PageSize);

        /// <summary>
        /// Only this member looks up a target player, and IUserInfoHandle has no matching
        /// synchronous method.
        /// </summary>
        System.Collections.IEnumerator GetPlayerInfoAsynchronous(int targetPlayerID);
    }
}
