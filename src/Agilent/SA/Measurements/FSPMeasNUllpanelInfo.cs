using System.Windows.Forms;
using Agilent.SA.Application;
using Agilent.SA.Application.ResourceCatalog;
using Agilent.SA.Graph.DrawEngine;
using Agilent.SA.InstInterfaces;
using Keysight.SA.Data;


namespace Agilent.SA.Measurements
{
    /// <summary>
    /// A FSPMeasNUllpanelInfo class.
    /// </summary>
    public class FSPMeasNUllpanelInfo : SoftPanelInfo
	{
        /// <summary>
        /// Constructor for FSPMeasNUllpanelInfo
        /// </summary>
        /// <param name="data"> an IDataDictionary.</param> 
        /// <param name="args">Panel arguments; the first one is the title.</param>
        public FSPMeasNUllpanelInfo(IDataDictionary data, object[] args) : base(data, args)
        {
            Name = "FSPMeasNUllpanelInfo";
			// args needs at least one element, and the first must be a string or null. Otherwise
			// the index or the cast throws.
			Title = (string)args[0];
        }
    }
}
