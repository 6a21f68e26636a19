// Stand-in for Unity Ads (Advertisement, 2.x/3.x API): a plain ad service that prints what is asked.
// It is ready once initialised, so it answers when the other ad network has nothing to show.
namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        private static bool s_iniciado;

        public static void Initialize(string gameId)
        {
            s_iniciado = true;
            Engine.Print("[anuncio] Unity Ads iniciado (" + gameId + ")");
        }

        public static bool IsReady() { return s_iniciado; }

        public static void Show() { Engine.Print("[anuncio] Unity Ads: intersticial mostrado"); }
    }
}
