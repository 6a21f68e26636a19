using UnityEngine;
using System;

using UnityEngine.Purchasing;

// No se han podido hacer funcionar los recibos.
// Simplemente se guarda en un PlayerPrefs una booleana que indica si el usuario lo ha comprado o no

public class IAPManager : MonoBehaviour, IStoreListener
{

    /// <summary>
    /// Static so any instance sees an existing store connection and Start does not initialize
    /// twice.
    /// </summary>
    private static IStoreController m_StoreController;          // The Unity Purchasing system.
    private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.
    private static IAPManager s_IAPManager;

    private static string _nombreProducto = "fullversion";
    private static string _nombreProductoApple = "BSfullversion";
    private static string _nombreProductoAndroid = "bsfullversion";

    private string _precioLocal = string.Empty;
    public string PrecioLocal
    {
        get { return _precioLocal; }
    }

    public static IAPManager Instance { get { return s_IAPManager; } }

    void Awake()
    {
        s_IAPManager = this;
    }

    void Start()
    {

        // If we haven't set up the Unity Purchasing reference
        if (m_StoreController == null && !DatosJuego.Premium)
        {
            // Begin to configure our connection to Purchasing
            InitializePurchasing();
        }

    }

    //Initialización local
    public void InitializePurchasing()
    {
        // If we have already connected to Purchasing ...
        if (IsInitialized())
        {
            // ... we are done here.
            return;
        }

        // Create a builder, first passing in a suite of Unity provided stores.
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

        // Add a product to sell / restore by way of its identifier, associating the general identifier
        // with its store-specific identifiers.

        builder.AddProduct("fullversion", ProductType.Subscription, new IDs()
            {
                { _nombreProductoApple, AppleAppStore.Name },
                { _nombreProductoAndroid, GooglePlay.Name },
            });

        // Kick off the remainder of the set-up with an asynchrounous call, passing the configuration 
        // and this class' instance. Expect a response either in OnInitialized or OnInitializeFailed.
        UnityPurchasing.Initialize(this, builder);
    }


    /// <summary>
    /// Both references are set together in OnInitialized, so either missing means not connected.
    /// </summary>
    private bool IsInitialized()
    {
        // Only say we are initialized if both the Purchasing references are set.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    void ActualizarPrecioLocal()
    {
        if (IsInitialized())
        {
            //Si aún no se ha comprado, busca el precio
            Product producto = m_StoreController.products.WithID(_nombreProducto);

            if (producto != null)
            {
                if (producto.availableToPurchase && !producto.hasReceipt)
                {
                    Debug.Log("Mostrando precio");
                    // Non-breaking spaces in the store's price string become ordinary spaces.
                    _precioLocal = producto.metadata.localizedPriceString.Replace('\u00A0', ' ');
                }
                else if (producto.hasReceipt)
                {
                    Debug.Log("Ya tenía un recibo");
                    // An existing receipt grants premium; the menu is reloaded so it reflects the
                    // change.
                    GameManager.Instance.Premium = true;
                    if (Application.loadedLevelName == "Menu")
                        Application.LoadLevel("Menu");
                }
                else
                {
                    // Not purchasable and no receipt: a placeholder price is shown.
                    _precioLocal = "---";
                    return;
                }

            }
            else
            {

                // Empty price when the store does not know the product.
                _precioLocal = string.Empty;
            }
        }

    }

    public void Comprar()
    {
        // If Purchasing has been initialized ...
        if (IsInitialized())
        {
            // ... look up the Product reference with the general product identifier and the Purchasing system's products collection.
            Product producto = m_StoreController.products.WithID(_nombreProducto);

            // Nothing happens when the store is not ready or the product cannot be bought.
            if (producto != null && producto.availableToPurchase)
            {
                m_StoreController.InitiatePurchase(producto);
            }
            else
            {

            }
        }
        else
        {

        }
    }

    public void Restaurar()
    {
        if (!IsInitialized())
            return;

        // iOS and Android are a little different, so Purchasing has
        // implemented store-specific extensions for us. To query the extension
        // for a particular store's extension, pass the corresponding C# type
        // into the extension provider by calling `GetExtension<T>`.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) => {
                //Una vez restaurado
                // parece que no importa el valor de "results", estar restauradas incluso es false

            });
        }
        else
        {

        }
    }

    // Cuando la clase está preparada para pedir datos.
    // El controlador está totalmente preparado 
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        // Purchasing has initialized successfully!  Check the controller object and the other subsystem,
        // if required.  Let our manager object save the references in static variables, for use
        // in other methods or classes (e.g. for querying prices)
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        // The local price is read only once, right after initialization.
        ActualizarPrecioLocal();
    }

    //Cuando falla la inicialización
    public void OnInitializeFailed(InitializationFailureReason error)
    {

    }

    // Cuando una compra ha sido correcta
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        // Checking by id like this can cause a problem if there are multiple clients on the account which are the same application
        // but of different build types. In that case, both the alpha and master client would complete the purchase and mess up. This
        // could be either harmless or not, but in either case it can be fixed by going directly on id, thus
        if (string.Equals(args.purchasedProduct.definition.id, _nombreProducto, StringComparison.Ordinal)) 
        {
            //Guardar información de comprado y entrar en el menú
            GameManager.Instance.Premium = true;
            if (Application.loadedLevelName == "Menu")
                Application.LoadLevel("Menu");
        }
        else
        {

        }

        // Return a flag indicating whether this product has completely been received, or if the application needs 
        // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
        // saving purchased products to the cloud, and when that save is delayed. 
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {

    }

}
