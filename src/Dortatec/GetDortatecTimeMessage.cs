using Dalrovik.Guts.Messages;

namespace Dortatec
{
    /// <summary>
    /// Request message: a receiver fills in DortatecTime, which stays null if nobody answers.
    /// </summary>
    public class GetDortatecTimeMessage : Message
    {
        public GetDortatecTimeMessage()
        {
        }

        public DortatecTime DortatecTime { get; set; }
    }
}
