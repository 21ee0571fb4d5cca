// Stand-in for the TextPower SMS service client: the records it returns and the send-tag action.
using System;

namespace TextPower.DataTypes
{
    public class TagObject
    {
        public string CellNumber { get; set; }
        public string Tag { get; set; }
        public DateTime AddDate { get; set; }
    }

    public class ClientListMember
    {
        public string CellNumber { get; set; }
        public DateTime ActualOptInDate { get; set; }
    }

    public enum TextPowerManage
    {
        AddTag
    }
}
