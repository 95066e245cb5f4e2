namespace Agilent.SA.Measurements.FSP
{
	#region Summary Comment
	/// <summary>
	/// A class to static strings to the public members of the CHPMeas measurement
	/// and parameters.
	/// </summary>
	#endregion
	public class ChpMeasNameStrings
	{
		#region Constructors
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ChpMeasNameStrings()
		{
		}
		#endregion

	}
}
