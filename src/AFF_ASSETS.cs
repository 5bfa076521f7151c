using Soomla.Store;

// The store's assets, handed to the store when it is initialised.
public class AFF_ASSETS : IStoreAssets {
}
