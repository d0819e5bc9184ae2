using UnityEngine;

public class ConnectivityCheck {
	public ConnectivityCheck() {}
	
	/// <summary>
	/// Only reports that a network route exists, not that a server can be reached.
	/// </summary>
	public bool CheckConnection() {
		bool connected = false;
		
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability ==  NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				return connected = true;
			}
		
		return connected = false;
	}	
}
