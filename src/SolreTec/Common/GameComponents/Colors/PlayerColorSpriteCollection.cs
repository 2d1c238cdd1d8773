/*
 * Asset that maps each EPlayerColor to a Sprite through the color GlobalCfg gives a player index;
 * Awake seeds null entries, None last, only when the list is empty.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using System.Linq;
using SolreTec.Common.Device;
using UnityEngine;

namespace SolreTec.Common.GameComponents.Colors
{
	[CreateAssetMenu(menuName = "ZalmeNo/Players/PlayerColorSpriteCollection", fileName = "PlayerColorSpriteCollection")]
	public class PlayerColorSpriteCollection : ScriptableObject
	{
		[SerializeField] private List<PlayerColorData<Sprite>> _items;

		public void Awake()
		{
			if ( _items != null && _items.Count != 0 ) return;

			_items = new();

			foreach ( var v in Enum.GetValues( typeof(EPlayerColor) ) )
			{
				if ( (EPlayerColor)v == EPlayerColor.None ) continue;
				_items.Add(new PlayerColorData<Sprite>((EPlayerColor)v, null));
			}
            
			_items.Add(new PlayerColorData<Sprite>(EPlayerColor.None, null));
		}

		public Sprite GetSprite(int playerIndex)
		{
			return _items.FirstOrDefault(c => c.Type == GlobalCfg.GetPlayerColorAtIndex(playerIndex))?.Data;
		}

		/// <summary>
		/// def is returned only for a null device; for a real device a missing sprite comes back as
		/// null, not def.
		/// </summary>
		public Sprite GetSprite( APlayerDevice device, Sprite def = null ) => device != null ? GetSprite(device.PlayerIndex) : def;
	}
}
