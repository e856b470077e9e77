using System;
using System.Collections.Generic;

namespace SealServerCommon.DataWraper
{
    // The notices the player has already seen, until the next server reset.
    public class NoticeData
    {
        public DateTime resetTime;
        public List<string> checkNoticeList = new List<string>();
    }
}
