/*
 * Holds a fixed catalog of three store products keyed by name and looks them up by an exact key or
 * by a colon-separated key prefix. EnsureCatalog fills the static dictionary on first use, and
 * both finders call it first, so callers never load it themselves.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 商品数据
/// </summary>
public class ProductValidator
{
    protected static Dictionary<string, ProductValidator> catalog = new Dictionary<string, ProductValidator>();
    /// <summary>
    /// Set before the entries are added, so any later call returns the dictionary as it stands.
    /// </summary>
    protected static bool catalogLoaded = false;

    /// <summary>
    /// Segments are joined with a trailing colon and each key gets a colon too, so matching stops
    /// at segment boundaries. ('Bundle') builds 'Bundle:', which matches neither 'Bundle299' nor
    /// 'Bundle499'. With no arguments the prefix is empty and every product matches.
    /// </summary>
    public static List<ProductValidator> FindProductsByKeyPrefix( params object[] keys )
    {
        EnsureCatalog();
        string prefix = "";
        foreach ( object segment in keys ) {
            prefix += ( segment.ToString() + ":" );
        }

        List<ProductValidator> matches = new List<ProductValidator>();
        foreach ( KeyValuePair<string, ProductValidator> entry in EnsureCatalog() ) {
            if ( ( entry.Key.ToString() + ":" ).StartsWith( prefix ) ) {
                matches.Add( entry.Value );
            }
        }

        return matches;
    }

    public static Dictionary<string, ProductValidator> EnsureCatalog()
    {
        if ( !catalogLoaded ) {
            catalogLoaded = true;



            ProductValidator info = new ProductValidator();
            info.key = "NoAds";
            info.Icon = "";
            info.StoreProductId = "st20210125ggnoads";                //au unity
            info.productPrice = "$2.99";                    //商品价格
            info.CoinReward = 0;
            catalog.Add( info.key, info );


            ProductValidator info1 = new ProductValidator();
            info1.key = "Bundle299";
            info1.Icon = "";
            info1.StoreProductId = "st20210223ggbundle299";          //au unity            
            info1.productPrice = "$2.99";                                 //商品价格
            info1.CoinReward = 15000;
            catalog.Add( info1.key, info1 );




            ProductValidator info2 = new ProductValidator();
            info2.key = "Bundle499";
            info2.Icon = "";
            info2.StoreProductId = "st20210223ggbundle499";          //au unity            
            info2.productPrice = "$4.99";                                               //商品价格
            info2.CoinReward = 15000;
            catalog.Add( info2.key, info2 );


        }
        return catalog;
    }

    public static ProductValidator FindProductByKeys( params object[] keys )
    {
        EnsureCatalog();
        // The segments joined by colons must equal a key exactly. An empty argument list throws at
        // keys[0], and a miss returns null.
        System.Text.StringBuilder keyBuilder = new System.Text.StringBuilder( keys[0].ToString() );
        if ( keys.Length > 1 ) {
            for ( int i = 1; i < keys.Length; i++ ) {
                keyBuilder.Append( ":" ).Append( keys[i].ToString() );
            }
        }
        ProductValidator info;
        if ( catalog.TryGetValue( keyBuilder.ToString(), out info ) )
        { return info; }

        return null;
    }

    public string key;
    public string Icon;

    /// <summary>
    /// 去购买时才用这个区分   美服
    /// </summary>
    public string StoreProductId;

    /// <summary>
    ///  商品价格
    /// </summary>
    public string productPrice;   /*****因为有10.8 需要改--*****/


    /// <summary>
    /// Coins granted with the product: 0 for NoAds and 15000 for each bundle.
    /// </summary>
    public int CoinReward;
}
