/*
 * In Start, reads inputString two characters at a time and builds a comma-separated list of pairs,
 * each prefixed with 0x.
 */
using UnityEngine;

public class SonyNpTitleSecretHexConverter : MonoBehaviour 
{
	[SerializeField] string inputString;
	// Use this for initialization
	void Start ()
	{
		int counter = 0;
		string outputString = string.Empty;      
		for (int i = 0; i < inputString.Length; ++i)
		{
			if ((counter % 2 == 0) && (counter != 0))
			{
				// For the input "ABCDEF", pairs AB and CD are added at i=2 and i=4, and EF is
				// added after the loop, giving ",0xAB,0xCD,0xEF".
				outputString += ",0x" + inputString[i-2] + inputString[i-1];
			}
			++counter;
		}
		outputString += ",0x" + inputString[inputString.Length-2] + inputString[inputString.Length-1];
	}
}
