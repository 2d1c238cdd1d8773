/*
 * Asset that maps each EPlayerColor to a Material, looked up through the color GlobalCfg gives a
 * player index; Awake seeds null entries, None last, only when the list is empty.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Linq;
using SolreTec.Common.Device;
using UnityEngine;

namespace SolreTec.Common.GameComponents.Colors
{
	[CreateAssetMenu( menuName = "ZalmeNo/Players/PlayerColorMaterialCollection",
		fileName = "PlayerColorMaterialCollection" )]
	public class PlayerColorMaterialCollection : ScriptableObject
	{
		[SerializeField] private List<PlayerColorData<Material>> _items;

		public void Awake()
		{
			if ( _items != null && _items.Count != 0 ) return;

			_items = new();

			foreach ( var v in Enum.GetValues( typeof(EPlayerColor) ) )
			{
				if ( (EPlayerColor)v == EPlayerColor.None ) continue;
				_items.Add(new PlayerColorData<Material>((EPlayerColor)v, null));
			}
            
			_items.Add(new PlayerColorData<Material>(EPlayerColor.None, null));
		}

		[CanBeNull]
		public Material GetMaterial( int playerIndex )
		{
			// Returns null when no entry matches or the matching entry holds no material.
			return _items.FirstOrDefault(c => c.Type == GlobalCfg.GetPlayerColorAtIndex(playerIndex))?.Data;
		}
		
		/// <summary>
		/// A null device uses index 0, and a null result falls back to index 0's material, which
		/// may itself be null.
		/// </summary>
		public Material GetMaterial(APlayerDevice device) => GetMaterial(device?.PlayerIndex ?? 0) ?? GetMaterial(0);
	}
}
