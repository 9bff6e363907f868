using UnityEngine;
using Dalrovik.Guts;
using Dalrovik.Guts.Messages;

namespace Dortatec
{
	/// <summary>
	/// Controller of the hit counter displayed in the HUD. A hit counter is a group of the hit visuals displaying the enemies yet to be hit.
	/// </summary>
	public class MultihitDisplay : MessageBehaviour
	{
		/// <summary>
		/// The left hit prefab
		/// </summary>
		public GameObject leftBarPrefab;
		
		/// <summary>
		/// The right hit prefab
		/// </summary>
		public GameObject rightBarPrefab;
		
		/// <summary>
		/// The translation between the different hits
		/// </summary>
		public Vector3 offsetPerBar;

        /// <summary>
        /// Minimum alpha of the enemy hit display. Later hits fade towards this alpha,
        /// so the next hit stays the most visible.
        /// </summary>
        public float minAlpha = 0.15f;
		
		/// <summary>
		/// The enemy whose remaining hits are shown. Hits[i] true means a right hit.
		/// </summary>
		private SimpleEnemy    m_enemy;
		private GameObject[]   m_bars;
		
		/// <summary>
		/// Update does nothing until Init has run.
		/// </summary>
		private bool			m_started;
		
		/// <summary>
		/// Initialization when spawned or when the remaining hits of an enemy need to be updated
		/// </summary>
		public void Init(SimpleEnemy enemy)
		{
			m_enemy = enemy;
			m_started = true;
			
			//Nothing to update
			if(m_enemy.Hits.Length <= 1)
			{
				// A single hit or none needs no counter. Only this component is removed, not its
				// game object.
				m_started = false;
				Destroy (this);
				return;
			}

			RemakeHits();
		}

		/// <summary>
		/// Re-instantiate new hits to display.
		/// </summary>
		public void RemakeHits()
		{
			// Old bars are destroyed first so that bars are never shown twice.
			Clean();
			
			Vector3 nextPosition = Vector3.zero;
			m_bars = new GameObject[m_enemy.Hits.Length];
			int numBar = m_enemy.Hits.Length;
			for(int i = 0; i < numBar; i ++)
			{
				GameObject newBar = null;
				if(m_enemy.Hits[i])
				{
					newBar = Instantiate(rightBarPrefab, transform.position + nextPosition, Quaternion.identity) as GameObject;
				}
				else
				{
					newBar = Instantiate(leftBarPrefab, transform.position + nextPosition, Quaternion.identity) as GameObject;
				}

				newBar.transform.parent = transform;

				m_bars[i] = newBar;

				EnemyBarVisuals barVisuals = newBar.GetComponentInChildren<EnemyBarVisuals>();
				if(barVisuals != null)
				{
					// Bars fade with their position. For 4 hits the proportions are 1, 0.75, 0.5
					// and 0.25, and with minAlpha 0.15 these become 1, 0.79, 0.58 and 0.36.
					float proportion = (float)(numBar - i) / (float)numBar;
					proportion = Mathf.Lerp(minAlpha, 1f, proportion);

					barVisuals.Alpha = proportion;
					barVisuals.HighlightEnabled = (i == 0);
				}
				
				nextPosition += offsetPerBar;
			}
		}
		
		private void Clean()
		{
			if(m_bars != null)
			{
				foreach(GameObject bar in m_bars)
				{
					Destroy(bar);
				}
				
				m_bars = null;
			}
		}
		
		
		/// <summary>
		/// Update handling visibility and enemy's dead management
		/// </summary>
		private void Update()
		{
			if(!m_started) return;
			
			// A change in the number of remaining hits rebuilds every bar, which also moves the
			// highlight onto the new first hit.
			if(m_enemy.Hits.Length != m_bars.Length)
			{
				RemakeHits();
			}
			
			//Death
			if(m_enemy.IsDead())
			{
				Clean();
				Destroy(gameObject);
			}
		}
	}
}
