/*
 * Answers the ad and analytics ids of this application. The token settings are the
 * SerializationWrap asset that Resources finds at LocalTokenStoragePath; they are read once and
 * kept. Amplitude comes from the application's AmplitudeID; every other id comes from the
 * TokenData of the current platform. An id that is not set answers string.Empty.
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
				var serializationWrap = SerializationWrap.ReadFromLocalStorage();
				if (serializationWrap != null)
				{
					_tokenInformation = serializationWrap.Deserialize();
				}
			}
			if (_tokenInformation == null)
			{
				return string.Empty;
			}

			if (type == TokenType.Amplitude)
			{
				return _tokenInformation.AmplitudeID ?? string.Empty;
			}

			var tokenData = _tokenInformation.Data.Find(data => data.IsCurrentPlatform);
			string token;
			if (tokenData == null || !tokenData.Tokens.TryGetValue(type, out token) || token == null)
			{
				return string.Empty;
			}
			return token.Trim(' ');
		}
	}
}
