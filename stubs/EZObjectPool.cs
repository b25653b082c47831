// Stand-in for the EZObjectPools pooling package: a component that keeps a number of copies of a
// template and hands out a free (inactive) one. A plain replacement written for this project.
using System.Collections.Generic;
using UnityEngine;

namespace EZObjectPools
{
	public class EZObjectPool : MonoBehaviour
	{
		public GameObject Template;
		public int PoolSize = 10;
		List<GameObject> pooled;

		/// <summary>Activates a free instance at the position; false when every instance is busy.</summary>
		public bool TryGetNextObject(Vector3 position, Quaternion rotation, out GameObject obj)
		{
			if (pooled == null)
			{
				pooled = new List<GameObject>();
				for (int i = 0; i < PoolSize; i++)
				{
					GameObject o = Instantiate(Template);
					o.SetActive(false);
					pooled.Add(o);
				}
			}
			obj = pooled.Find(o => o && !o.activeSelf);
			if (obj == null) return false;
			obj.transform.position = position;
			obj.SetActive(true);
			return true;
		}
	}
}
