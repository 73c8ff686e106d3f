// Stand-in for the Firebase Auth Unity SDK: anonymous sign-in with a user id kept in a file (own code).
using System;
using System.IO;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        internal FirebaseUser(string userId)
        {
            UserId = userId;
        }

        public string UserId { get; }
        // An anonymous user has no name.
        public string DisplayName => string.Empty;
    }

    public class FirebaseAuth
    {
        private static FirebaseAuth defaultInstance;

        public static FirebaseAuth DefaultInstance => defaultInstance ??= new FirebaseAuth();

        public event EventHandler StateChanged;

        public FirebaseUser CurrentUser { get; private set; }

        /// <summary>
        /// The Firebase SDK signs in through its servers; this stub instead keeps the user id in a
        /// local file and returns a task that is already finished.
        /// </summary>
        public Task<FirebaseUser> SignInAnonymouslyAsync()
        {
            var file = Path.Combine(Application.persistentDataPath, "firebase-user.txt");
            var id = File.Exists(file) ? File.ReadAllText(file).Trim() : string.Empty;
            if (id.Length == 0)
            {
                id = Guid.NewGuid().ToString("N");
                Directory.CreateDirectory(Application.persistentDataPath);
                File.WriteAllText(file, id);
            }
            if (CurrentUser == null || CurrentUser.UserId != id)
            {
                CurrentUser = new FirebaseUser(id);
                StateChanged?.Invoke(this, EventArgs.Empty);
            }
            return Task.FromResult(CurrentUser);
        }
    }
}
