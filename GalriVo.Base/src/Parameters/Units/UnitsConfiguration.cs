/*
 * Holds the unit and the multiple chosen for each physical quantity, with metric defaults or units
 * given by the caller. Length and angle also offer conversion factors worked out by UnitsHelper.
 * Volume has no multiple property here.
 */
namespace GalriVo.Base.Parameters.Units {
	public sealed class UnitsConfiguration {
		#region Accessors

		public Length Length { get; set; }
		public Multiple LengthMultiple { get; set; }
		public Angle Angle { get; set; }
		public Multiple AngleMultiple { get; set; }
		public Time Time { get; set; }
		public Multiple TimeMultiple { get; set; }
		public Mass Mass { get; set; }
		public Volume Volume { get; set; }
		public Multiple MassMultiple { get; set; }
		public Temperature Temperature { get; set; }
		public Multiple TemperatureMultiple { get; set; }
		#endregion

		#region Constructors

		/// <summary>
		/// Every multiple starts as Unit in both constructors, so a configuration only carries a
		/// prefix once one is set afterwards.
		/// </summary>
		public UnitsConfiguration() {
			this.Length = Length.Meter;
			this.Angle = Angle.Radian;
			this.Time = Time.Second;
			this.Mass = Mass.Kilogram;
			this.Volume = Volume.CubicMeter;
			this.Temperature = Temperature.Celsius;

			LengthMultiple = Multiple.Unit;
			AngleMultiple = Multiple.Unit;
			TimeMultiple = Multiple.Unit;
			MassMultiple = Multiple.Unit;
			TemperatureMultiple = Multiple.Unit;
		}

		/// <summary>
		/// Only the units come from the caller; the multiples are set to Unit just as in the
		/// default constructor.
		/// </summary>
		public UnitsConfiguration(Length inLength, Angle inAngle, Time inTime, Mass inMass, Volume inVolume, Temperature inTemperature) {
			this.Length = inLength;
			this.Angle = inAngle;
			this.Time = inTime;
			this.Mass = inMass;
			this.Volume = inVolume;
			this.Temperature = inTemperature;

			LengthMultiple = Multiple.Unit;
			AngleMultiple = Multiple.Unit;
			TimeMultiple = Multiple.Unit;
			MassMultiple = Multiple.Unit;
			TemperatureMultiple = Multiple.Unit;
		}
		#endregion

		#region Functions

		/// <summary>
		/// Passes 1 to UnitsHelper.FromUnit, so the result is what a single unit of the configured
		/// length and multiple converts to.
		/// </summary>
		public double LengthFactorFromUnit() {
			return UnitsHelper.FromUnit(Length, LengthMultiple, 1d);
		}
        public double AngleFactorFromUnit() {
            return UnitsHelper.FromUnit(Angle, AngleMultiple, 1d);
        }

        /// <summary>
        /// Same as LengthFactorFromUnit, but through UnitsHelper.ToUnit, the opposite direction.
        /// </summary>
        public double LengthFactorToUnit()
        {
            return UnitsHelper.ToUnit(Length, LengthMultiple, 1d);
        }
        public double AngleFactorToUnit()
        {
            return UnitsHelper.ToUnit(Angle, AngleMultiple, 1d);
        }
        #endregion

    }
}
