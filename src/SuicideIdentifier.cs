using UnityEngine;
/// <summary>
/// Has no members, so any meaning comes only from the component being attached.
/// </summary>
public class SuicideIdentifier : MonoBehaviour
{
     

	
}
