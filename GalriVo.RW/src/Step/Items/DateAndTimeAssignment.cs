namespace GalriVo.RW.Step.Items
{
    /// <summary>
    /// Устанавливает роль дате и времени для объекта. Роль объекта, может иметь несколько).
    /// </summary>
    public class DateAndTimeAssignment : Item
    {
        /// <summary>
        /// Neither property is initialised, so both may be null.
        /// </summary>
        public DateAndTime AssignedDateAndTime { get; set; }
        public DateTimeRole Role { get; set; }
    }
}
