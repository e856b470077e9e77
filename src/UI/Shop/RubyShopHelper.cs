/*
 * Declares an empty MonoBehaviour in UI.Shop, with no fields or methods.
 */
using UnityEngine;
using Sfs2X.Entities.Data;

namespace UI.Shop {
    public class RubyShopHelper : MonoBehaviour {
    }
}
