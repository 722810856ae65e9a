/*
 * Names the two banner placements; TOP, being first, is the default value.
 */
namespace tv.superawesome.sdk.publisher {
	public enum SABannerPosition {
		TOP, BOTTOM
	}
}
