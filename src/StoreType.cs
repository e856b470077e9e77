/*
 * Closed set of app store entries, each holding the link used to open the game's store page; the
 * private constructor prevents any further instances.
 */
using UnityEngine;

public class StoreType
{
    public static readonly StoreType GOOGLE = new StoreType(0, "구글", "market://details?id=quaronia.dragonsaga_google");
    public static readonly StoreType APPLE = new StoreType(1, "애플", "itms-apps://itunes.apple.com/app/appcrafthd/id692669085");
    public static readonly StoreType T_STORE = new StoreType(2, "티스토어", "http://tsto.re/0000648627");

    public readonly string ApplicationURL;

    private StoreType(int key, string desc, string applicationURL)
    {
        this.ApplicationURL = applicationURL;
    }
}
