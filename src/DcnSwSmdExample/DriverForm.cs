using System;
using System.Drawing;
using System.Windows.Forms;

namespace DcnSwSmdExample
{
    // This enumeration defines the data package types.
    public enum EnumActivityType
    {
        /// <summary>
        /// Values are implicit, starting at 0, so inserting or reordering members changes every
        /// later value.
        /// </summary>
        SystemStarted,
        SystemStopped,
        MeetingDataUpdated,
        MeetingStarted,
        MeetingStopped,
        ParticipantAdded,
        ParticipantRemoved,
        SessionDataUpdated,
        SessionStarted,
        SessionStopped,
        SessionSuspended,
        SessionResumed,
        DiscussionDataUpdated,
        RequestListUpdated,
        ResponseListUpdated,
        ActiveListUpdated,
        ActiveResponseListUpdated,
        SpecialEquipmentListUpdated,
        SeatAdded,
        SeatUpdated,
        SeatRemoved,
        SeatPriorityButtonActivated,
        SeatPriorityButtonDeactivated,
        ParticipantUpdated,
        VotingDataUpdated,
        VotingStarted,
        VotingStopped,
        VotingOnHold,
        VotingResumed,
        VotingSelected,
        VotingInterimResult
    }

    // This enumeration contains the control topics.
    public enum EnumTopic
    {
        /// <summary>
        /// Values are implicit from 0, so the order fixes each topic's number.
        /// </summary>
        System, 
        Meeting, 
        Session, 
        Discussion, 
        Participant, 
        Seat, 
        Voting 
    }

    // This delegate will be called when a DCN_SWSMD.dll Ip related text field has been changed by the end user.
    public delegate void FieldChangedHandler(object sender, FieldChangedEventArgs e);

    // This enumeration contains the available IP related text fields in the form.
    public enum IPField
    {
        /// <summary>
        /// The implicit values 0 to 3 are compared with the Field value of a notification, so the
        /// order must follow the octets from left to right.
        /// </summary>
        OctetOne,
        OctetTwo,
        OctetThree,
        OctetFour
    }

    // This struct must be used to initialize the common controls library.
    public struct InitCommonControlsEX
    {
        /// <summary>
        /// Set this to the struct's own byte size before the call; with two ints that is 8.
        /// </summary>
        public int Size; 	// Size of this structure in bytes.
        public int Icc;		// A bitwise combination of flags that indicates which Microsoft Windows common control classes to load and register.
    }

    // This struct must be used for IPClass notification messages.
    public struct NmIPAddress
    {
        /// <summary>
        /// Field order must stay as declared, since the struct is read in place from the native
        /// notification and the header has to come first.
        /// </summary>
        public Nmhdr Hdr;	// An NMHDR structure that is the required prefix for all notification structures.
        public int Field;	// A value identifying the field associated with the notification (see IPField enumeration).
        public int Value;	// The new value of the specified field.
    }

    // This struct must be used by controls to send notification messages.
    public struct Nmhdr
    {
        public IntPtr HWndFrom;	// The control window handle.
        /// <summary>
        /// UIntPtr keeps this field pointer-sized, so the header layout matches on both 32-bit and
        /// 64-bit processes.
        /// </summary>
        public UIntPtr IdFrom;	// The identifier of the control that is sending the notification message.
        public int Code;		// A code identifying the notification.
    }
}
