using UnityEngine;

public class MenuLoop : MonoBehaviour
{
	
		/// <summary>
		/// Unity calls this on the fixed physics timestep, not once per frame.
		/// </summary>
		void FixedUpdate()
		{
				
		}
}
