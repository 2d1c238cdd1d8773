/*
 * Per-device settings: a map from input codes to Unity key codes, a player color and an enabled
 * flag that starts true. Keys has no SerializeField, so Unity serialization leaves it out and it
 * stays null until assigned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolreTec.Common.Device
{
	[System.Serializable]
	public class DeviceKeyboardData
	{
		[SerializeField] private EPlayerColor _colorType;
		private Dictionary<ECustomInputCode, KeyCode> _keys;

		public Dictionary<ECustomInputCode, KeyCode> Keys
		{
			get { return _keys; }
			set { _keys = value; }
		}

		public EPlayerColor ColorType
		{
			get { return _colorType; }
			set { _colorType = value; }
		}

		public bool IsEnable
		{
			get { return _isEnable; }
			set { _isEnable = value; }
		}

		[SerializeField] private bool _isEnable = true;
	}

}
