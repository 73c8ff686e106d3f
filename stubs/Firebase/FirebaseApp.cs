// Stand-in for the Firebase Unity SDK's root namespace: an empty marker, so that `using Firebase;` compiles (own code).
namespace Firebase
{
    public sealed class FirebaseApp
    {
        private FirebaseApp()
        {
        }
    }
}
