/*
 * Chooses between production and staging settings; PRODUCTION is the default value.
 */
namespace tv.superawesome.sdk.publisher {
	public enum SAConfiguration {
		PRODUCTION,STAGING
	}
}
