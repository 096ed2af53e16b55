using Project9Entities.Helpers;

namespace Project9Android.Fragments
{
    public partial class HomeFragment
    {
        public partial class ProfileFragment
        {
            /// <summary>
            /// Saves the edited profile; the answer comes back to CreateOrUpdatePersonResponse.
            /// </summary>
            private void CreateOrUpdateProfile(PeopleHelperModel submissionHelper)
            {
                CreateOrUpdatePerson(submissionHelper, null);
            }
        }
    }
}
