// Stand-in for the advert service (an outside ad network's player component), not the real one.
// The scene's advert player objects carry it; it logs that an advert was asked for and grants nothing.
namespace UnityEngine
{
    public class AdPlayer : MonoBehaviour
    {
        /// <summary>How many adverts were asked for.</summary>
        public int requests;

        void OnAdvertise()
        {
            requests++;
            Debug.Log("Advert asked for; the advert service is a stand-in and grants nothing.");
        }
    }
}
