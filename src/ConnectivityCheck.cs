/*
 * Reports whether the device can reach the internet by carrier data or local network.
 */
using UnityEngine;

public class ConnectivityCheck {
	public ConnectivityCheck() {}
	
	public bool CheckConnection() {
		if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability ==  NetworkReachability.ReachableViaLocalAreaNetwork)
			{
				return true;
			}
		
		return false;
	}	
}
