/*
 * Holds per-setting value tables for graphics quality and recommends an index into each table from
 * GPU memory, maximum texture size and screen size. It also applies indices read from
 * PlayerData.PlayerGraphicSettings to Unity's screen and quality settings. The asset is found
 * lazily on first access through current, and every method reads its AllSettings list.
 * LoadGraphicSettings ends by raising RefreshGraphicSettingsEvent.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "GameConfigs/Base/GraphicSettings")]
public class GraphicSettings : ScriptableObject
{
	public enum GraphicSettingsType
	{
		Resolution,
		TextureQuality,
		LodBias,
		ShadowResolution,
		ShadowDistance
	}

	[System.Serializable]
	public class GraphicSettingsItem
	{
		public GraphicSettingsType Type;
		/// <summary>
		/// Values indexed by a quality level; every index applied for this Type must lie within the
		/// list.
		/// </summary>
		public List<float> Rate;
	}

	public static System.Action RefreshGraphicSettingsEvent;

	private static GraphicSettings instance;

	private static GraphicSettings current => instance ?? Init();
	public List<GraphicSettingsItem> AllSettings;

	private static GraphicSettings Init()
	{
		// Takes the first GraphicSettings asset found anywhere under Resources; if there is none,
		// indexing [0] throws.
		instance = Resources.LoadAll<GraphicSettings>(string.Empty)[0];
		return instance;
	}

	public static Dictionary<GraphicSettingsType, int> GetRecomendedGraphicSettings()
	{
		var dictionary = new Dictionary<GraphicSettingsType, int>();

		float screenSize = Mathf.Max(Screen.width, Screen.height);
		int gpuMemorySize = SystemInfo.graphicsMemorySize;
		int maxTextureSize = SystemInfo.maxTextureSize;
		int systemMemorySize = SystemInfo.systemMemorySize;

		// Each Type may appear only once in AllSettings, since a repeat makes Dictionary.Add
		// throw. ShadowResolution has no case here, so it is left out of the result.
		var _graphicSettings = current.AllSettings;

		foreach (var item in _graphicSettings)
		{
			var graphicSettingsType = item.Type;

			switch (graphicSettingsType)
			{
				case GraphicSettingsType.Resolution:
					int resolutionIndex = 3;
					// Later checks override earlier ones: 256 MB of GPU memory on a 1920-wide
					// screen gives 1, while 2048 MB keeps the default 3.
					if (gpuMemorySize == 512 && screenSize > 1280)
						resolutionIndex = 1;
					if (gpuMemorySize == 256 && screenSize > 960)
						resolutionIndex = 1;
					if (gpuMemorySize == 256 && screenSize <= 960 && screenSize > 512)
						resolutionIndex = 2;
					if (gpuMemorySize < 256)
						resolutionIndex = 1;
					dictionary.Add(GraphicSettingsType.Resolution, resolutionIndex);
					break;

				case GraphicSettingsType.TextureQuality:
					int textureQualityIndex = 3;
					if (maxTextureSize == 4096)
						textureQualityIndex = 2;
					if (maxTextureSize == 2048)
						textureQualityIndex = 1;
					if (maxTextureSize < 2048)
						textureQualityIndex = 0;

					dictionary.Add(GraphicSettingsType.TextureQuality, textureQualityIndex);
					break;

				case GraphicSettingsType.LodBias:
					int lodBiasIndex = 3;
					if (maxTextureSize == 4096)
						lodBiasIndex = 2;
					if (maxTextureSize == 2048)
						lodBiasIndex = 1;
					if (maxTextureSize < 2048)
						lodBiasIndex = 0;

					dictionary.Add(GraphicSettingsType.LodBias, lodBiasIndex);
					break;

				case GraphicSettingsType.ShadowDistance:
					int shadowDistanceIndex = 2;
					// Anything at or below 512 MB picks index 0, which LoadGraphicSettings treats
					// as shadows off.
					if (gpuMemorySize <= 512)
						shadowDistanceIndex = 0;
					
					dictionary.Add(GraphicSettingsType.ShadowDistance, shadowDistanceIndex);
					break;
			}
		}
		return dictionary;
	}

	public static void LoadGraphicSettings()
	{
		var recomendedSettings = PlayerData.PlayerGraphicSettings.GetQualitySettings;
		var _graphicSettings = current.AllSettings;

		foreach (var item in _graphicSettings)
		{
			// Types missing from the player's settings leave the current Unity setting untouched.
			if (!recomendedSettings.ContainsKey(item.Type))
				continue;

			switch (item.Type)
			{
				case GraphicSettingsType.Resolution:
					// Scales the original resolution by the chosen rate, so a rate of 0.5 on 1920
					// by 1080 requests 960 by 540 fullscreen.
					var screenSize = PlayerData.PlayerGraphicSettings.GetOriginalScreenResolution() * item.Rate[recomendedSettings[item.Type]];
					Screen.SetResolution((int) screenSize.x, (int) screenSize.y, true);
					break;
				case GraphicSettingsType.LodBias:
					QualitySettings.lodBias = item.Rate[recomendedSettings[item.Type]];
					break;
				case GraphicSettingsType.ShadowResolution:
					// The float rate is truncated to its ShadowResolution enum value.
					QualitySettings.shadowResolution = (ShadowResolution) item.Rate[recomendedSettings[item.Type]];
					break;
				case GraphicSettingsType.ShadowDistance:
					if (recomendedSettings[item.Type] == 0)
					{
						QualitySettings.shadows = ShadowQuality.Disable;
					}
					else
					{
						QualitySettings.shadows = ShadowQuality.HardOnly;
						QualitySettings.shadowDistance = item.Rate[recomendedSettings[item.Type]];
					}
					break;
				case GraphicSettingsType.TextureQuality:
					QualitySettings.masterTextureLimit = (int) item.Rate[recomendedSettings[item.Type]];
					break;
			}
		}
		HardCallRefreshGraphicSettingsEvent();
	}

	public static GraphicSettingsItem GetSetting(GraphicSettingsType type)
	{
		// Returns null when no item has the given type.
		return current.AllSettings.Find(x => x.Type == type);
	}

	public static void HardCallRefreshGraphicSettingsEvent()
	{
		if (RefreshGraphicSettingsEvent != null)
		{
			RefreshGraphicSettingsEvent();
		}
	}
}
