/*
 * Handler type for ReceiveMeetingList; receives an array of MeetingDescription values.
 */
namespace GalriVo.Base.Rooms
{
    public delegate void OnReceiveMeetingList(MeetingDescription[] inMeetings);
}
