using UnityEngine;

	/// <summary>
	/// Counts cream blobs landing near this bump; FaceScript advances its frame at 2 and 5 and
	/// cures it past 7.
	/// </summary>
	public class BumpScript : MonoBehaviour
	{
		public int creamCount;
		// Use this for initialization
		void Start ()
		{
	
		}
	
		// Update is called once per frame
		void Update ()
		{
	
		}
	}
