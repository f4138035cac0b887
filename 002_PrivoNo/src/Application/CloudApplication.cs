/*
 * Keeps one lazily created CloudApplication. The private constructor blocks construction from
 * outside, and Instance builds the object on its first read.
 */
using PrivoNo.CloudService;
using PrivoNo.EngineeringSystems.Calculation;
using PrivoNo.DataModels;
using Color = System.Drawing.Color;

namespace PrivoNo.Application
{
	public class CloudApplication
    {
        private static CloudApplication _Instance;
        private CloudApplication()
        { }

        public static CloudApplication Instance
        {
	        get
	        {
		        if (_Instance == null)
		        {
			        // Created only on the first read; later reads return the same object.
			        _Instance = new CloudApplication();
		        }

		        return _Instance;
	        }
        }
	}
}
