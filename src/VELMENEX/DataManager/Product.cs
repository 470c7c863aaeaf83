/*
 * An empty product holder and a product record with a name, a price, and restore and subs flags.
 */
using UnityEngine;

namespace VELMENEX.DataManager
{
    public class Product
    {

    }
}
namespace VELMENEX.DevKit.DataBase.Product
{
    public class Data
    {
        public string name;
        public float price;
        public bool restore;
        public bool subs;
    }
}
