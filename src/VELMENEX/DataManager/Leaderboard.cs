/*
 * An empty leaderboard holder and a data record with only a name.
 */
using UnityEngine;

namespace VELMENEX.DataManager
{
    public class Leaderboard
    {

    }
}
namespace VELMENEX.DevKit.DataBase.Leaderboard
{
    public class Data
    {
        public string name;
    }
}
