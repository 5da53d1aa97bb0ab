/*
 * Holds a message's id, content and length, unsent by default and stamped with local creation
 * time.
 */
using System;

namespace BribeRo.Model.SelvoDor
{
    public class BellMsgInfo
    {
        public string MsgId;

        public bool SendFlag = false;

        public string MsgContent;

        public DateTime MsgTime = DateTime.Now;

        public int MsgLen = 0;
    }
}
