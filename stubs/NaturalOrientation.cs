// Stand-in for the device query plug-in: the kind of device, from the screen the engine reports
// (a diagonal under 7 inches at Screen.dpi is a phone).
using UnityEngine;

public class NaturalOrientation
{
	public enum deviceType { PHONE, TABLET }

	public deviceType GetDeviceDefaultOrientation()
	{
		float inches = Mathf.Sqrt(Screen.width * Screen.width + Screen.height * Screen.height) / Screen.dpi;
		return inches < 7 ? deviceType.PHONE : deviceType.TABLET;
	}
}
