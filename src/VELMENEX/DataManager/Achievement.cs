/*
 * An empty achievement holder and a data record with only a name.
 */
using UnityEngine;

namespace VELMENEX.DataManager
{
    public class Achievement
    {

    }
}
namespace VELMENEX.DevKit.DataBase.Achievement
{
    public class Data
    {
        public string name;
    }
}
