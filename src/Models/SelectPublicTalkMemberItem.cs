/*
 * Describes one speaker offered for a public talk. Unlike the other selection items, Warning here
 * is set directly rather than derived from text.
 */
using static JW_Scheduler.UI_Objects.Enums;
using System;

namespace JW_Scheduler.Models
{
    public class SelectPublicTalkMemberItem
    {
        public int MemberID { get; set; }

        public bool Warning { get; set; }

        public string DisplayName { get; set; }

        public Privilege Privilege { get; set; }

        public DateTime? RecentPublicTalkLocal { get; set; }

        public string PublicTalksCanGive { get; set; }
    }
}
