// Stand-in for the AccuraGPS plug-in: the device's GPS fix, which the host sets (0 until there is one).
namespace AccuraGPS
{
	public static class GPS
	{
		public static double Latitude;
		public static double Longitude;
	}
}
