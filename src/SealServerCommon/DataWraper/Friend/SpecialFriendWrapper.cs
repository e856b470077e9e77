using System;

namespace SealServerCommon.DataWraper.Friend
{
    // A special friend (couple, best friend, mentor, rival); the relation's buff grows with the
    // time since it began.
    public class SpecialFriendWrapper
    {
        public DateTime SinceWhen;
    }
}
