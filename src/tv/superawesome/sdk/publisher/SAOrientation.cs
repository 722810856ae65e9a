/*
 * Lists the orientation choices; ANY is first and so the default value.
 */
namespace tv.superawesome.sdk.publisher {

	public enum SAOrientation {
		ANY,PORTRAIT,LANDSCAPE
	}
}
