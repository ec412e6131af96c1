/*
 * Cloud backend choice; default(CloudPlatform) is NotSupported, the zero member.
 */
namespace CloudOnce.Internal {
	public enum CloudPlatform {
		NotSupported,
		iOS,
		GooglePlay
	}
}
