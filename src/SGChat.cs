/*
 * Concrete subclass of SGChat_Client adding no members or overrides.
 */
using UnityEngine;
using Dradenia.Network;






public class SGChat : 	SGChat_Client
{
	#region State Public Methods


	
	#endregion


	#region Public Properties
	
	#endregion
}
