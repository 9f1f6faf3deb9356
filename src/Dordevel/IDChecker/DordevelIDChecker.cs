/*
 * Answers the ad and analytics ids of this application. The token settings are the
 * SerializationWrap asset that Resources finds at LocalTokenStoragePath; they are read once and
 * kept. Amplitude comes from the application's AmplitudeID; every other id comes from the
 * TokenData of the current platform.
 */
using IDCheckerInternalDordevel;

namespace Dordevel.IDChecker
{
	public static class DordevelIDChecker
	{
		public const string LocalTokenStoragePath = "LocalTokenStorage";

		private static TokenInformation _tokenInformation;

		public static string GetTokenByType(TokenType type)
		{
			if (_tokenInformation == null)
			{
				_tokenInformation = SerializationWrap.ReadFromLocalStorage().Deserialize();
			}

			if (type == TokenType.Amplitude)
			{
				return _tokenInformation.AmplitudeID;
			}

			return _tokenInformation.Data.Find(data => data.IsCurrentPlatform).Tokens[type];
		}
	}
}
