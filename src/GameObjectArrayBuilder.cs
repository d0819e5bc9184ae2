using System;
using UnityEngine;

[Serializable]
public class GameObjectArrayBuilder : MonoBehaviour
{
	public string BadGuyTarget;
	public string GoodGuyTarget;
	public int NumberOfGoodGuyTypes;
	public int NumberOfBadGuyTypes;
	public String TargetName;
	public int NumberOfTargetTypes;
	
	/// <summary>
	/// Array order is bad guys, then good guys, then targets; each tag is the base name plus a
	/// 1-based index. Tags with no object leave null entries.
	/// </summary>
	public virtual GameObject[] MakeObjectArray()
	{
		GameObject[] tempArray = null;
		var objectArraySize = NumberOfBadGuyTypes + NumberOfGoodGuyTypes + NumberOfTargetTypes;
		tempArray = new GameObject[objectArraySize];
		
		int tempCounter = 0;
		for (var i = 0; i < NumberOfBadGuyTypes; i++)
		{
			int incrementNum = i + 1;
			String testString = BadGuyTarget + string.Empty + incrementNum;			
			GameObject tempGameObject = GameObject.FindWithTag(testString);
			tempArray[i] = tempGameObject;
		}
		tempCounter += NumberOfBadGuyTypes;
		for (var j = 0; j < NumberOfGoodGuyTypes; j++)
		{
			int incrementNum = j + 1;
			String testString2 = GoodGuyTarget + string.Empty + incrementNum;
			GameObject tempGameObject2 = GameObject.FindWithTag(testString2);			
			tempArray[j + tempCounter] = tempGameObject2;
		}
		
		tempCounter += NumberOfGoodGuyTypes;
		
		for (var k=0; k < NumberOfTargetTypes; k++)
		{
			int incrementNum = k + 1;
			String testString3 = TargetName + string.Empty + incrementNum;
			GameObject tempGameObject3 = GameObject.FindWithTag(testString3);			
			tempArray[k + tempCounter] = tempGameObject3;
		}		
		
		return tempArray;
		
	}
}
