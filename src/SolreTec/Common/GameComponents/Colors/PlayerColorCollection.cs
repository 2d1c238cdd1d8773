/*
 * Asset that maps each EPlayerColor to a Unity Color, with lookups by color type, player index or
 * device; every miss falls back to white.
 */
using System;
using System.Collections.Generic;
using SolreTec.Common.Device;
using JetBrains.Annotations;
using System.Linq;
using UnityEngine;

namespace SolreTec.Common.GameComponents.Colors
{
	[CreateAssetMenu( menuName = "ZalmeNo/Players/PlayerColorCollection",
		fileName = "PlayerColorCollection" )]
	public class PlayerColorCollection : ScriptableObject
	{
		[SerializeField] private List<PlayerColorData<Color>> _items;

		public void Awake()
		{
			// Only an empty or missing list is seeded, so colors set in the asset are kept: one
			// white entry per color except None, then None last.
			if ( _items != null && _items.Count != 0 ) return;

			_items = new();

			foreach ( var v in Enum.GetValues( typeof(EPlayerColor) ) )
			{
				if ( (EPlayerColor)v == EPlayerColor.None ) continue;
				_items.Add(new PlayerColorData<Color>((EPlayerColor)v, Color.white));
			}
            
			_items.Add(new PlayerColorData<Color>(EPlayerColor.None, Color.white));
		}

		public Color GetColor( EPlayerColor colorType )
		{
			return _items.FirstOrDefault(c => c.Type == colorType)?.Data ?? Color.white;
		}

		/// <summary>
		/// The seat index is first turned into a color type through GlobalCfg, then looked up by
		/// that type.
		/// </summary>
		public Color GetColor( int playerIndex ) => GetColor(GlobalCfg.GetPlayerColorAtIndex(playerIndex));
		
		public Color GetColor( APlayerDevice device )
		{
			return device != null ? GetColor(device.PlayerIndex) : Color.white;
		}
	}
	
	[Serializable]
	public class PlayerColorData<T>
	{
		[SerializeField] protected EPlayerColor _type;
		[SerializeField] protected T _data;

		public EPlayerColor Type => _type;
		public T Data => _data;

		public PlayerColorData() {}
		public PlayerColorData( EPlayerColor type, T data )
		{
			_type = type;
			_data = data;
		}
	}
}
