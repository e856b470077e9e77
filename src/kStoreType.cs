// The store the build is published to; values follow StoreType.
public enum kStoreType
{
	GOOGLE = 0,
	APPLE = 1,
	T_STORE = 2,
}
