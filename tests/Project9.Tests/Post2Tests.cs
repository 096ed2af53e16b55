/*
 * Drives the admin's phone through the five compose screens opened from the "+" dialog, then
 * checks on a member's phone, signed in separately, that each sent post appears on that member's
 * wall. Compose opens a screen for the admin. PickPhoto and PickGroup fill the image and
 * target-group parts that several screens share, and OnMembersWall checks the receiving side. All
 * tests share one Post2Fixture, whose temporary photo and clip files are picked into the simulated
 * media store. The refusal theory replays semicolon-separated step scripts against each screen and
 * checks its validation toast.
 */
using System;
using System.IO;
using Xunit;

namespace Project9.Tests
{
    // J15-J19: an admin posts news, a benefit, a video, a photo gallery and a knowledge game from the "+" dialog;
    // the members of the target groups find them on their walls.
    public class Post2Tests : IClassFixture<Post2Fixture>
    {
        /// <summary>
        /// One fixture instance serves every test of this class, so its files are created once for
        /// all of them.
        /// </summary>
        readonly Post2Fixture f;
        public Post2Tests(Post2Fixture f) { this.f = f; }

        /// <summary>
        /// Signs in the admin number, opens the "+" dialog and taps the given row. The returned
        /// device is not disposed here, so each caller wraps it in a using block.
        /// </summary>
        Device Compose(string row)
        {
            var phone = f.Phone("9876543210");
            phone.Do("tap imgSave");
            // Fails at once if the tap output reports an error, instead of letting later steps run
            // on the wrong screen.
            Assert.DoesNotContain("error:", phone.Do("tap " + row));
            return phone;
        }

        // Visakhapatnam with its whole hierarchy (Gajuwaka's member 9876500001 among them), through the group filter
        static void PickGroup(Device phone, string footer)
        {
            var s = phone.Do("tap " + footer);
            // Finds the group's zero-based row by counting checkbox markers before its name. A
            // prefix with three markers splits into four pieces, and 4 - 2 = 2 is the index of the
            // checkbox just above the name. If the name is absent, IndexOf returns -1 and
            // Substring throws.
            int row = s.Substring(0, s.IndexOf("text=\"Visakhapatnam\"")).Split("checkBoxGroup CheckBox").Length - 2;
            phone.Do("tap checkBoxGroup#" + row);
            // After the first filter entry is chosen, the options screen must show the hierarchy
            // switch checked directly before the group's name.
            phone.Do("item FilterListview 0");
            Assert.Matches("IsHierarchy Switch checked\\s+tvGroupName TextView text=\"Visakhapatnam\"", phone.Do("tap optionsButtonImage"));
        }

        static void PickPhoto(Device phone, string view, string file)
        {
            // The view opens a source dialog; its second button is tapped before the pick step
            // supplies the file path.
            phone.Do("tap " + view);
            phone.Do("tap button2");
            phone.Do("pick " + file);
        }

        void OnMembersWall(string title)
        {
            // A separate device signed in as the member, disposed when this method returns, so
            // each call starts a fresh member session.
            using var member = f.Phone("9876500001");
            // Waits for the title text instead of reading the current screen, so a post that
            // arrives after sign-in is still found.
            Assert.Contains("text=\"" + title + "\"", member.WaitFor("text=\"" + title + "\""));
        }

        [Fact]
        public void NewsWithImageAndCategoryReachesAMembersWall()
        {
            using (var phone = Compose("linearlayout_newslist"))
            {
                // The category spinner defaults to Local News, and the wall-data check at the end
                // depends on that default.
                Assert.Contains("spinneritems_txtSpinnerNames TextView text=\"Local News\"", phone.Screen);
                phone.Do("type createArticleTitle Road repair news");
                phone.Do("type createArticleSubject Roads in ward 5 are repaired");
                phone.Do("type addMainMygroupLocationValue Work starts on Monday.");
                PickPhoto(phone, "addMainMyGroupsImage", f.Photo1);
                PickGroup(phone, "editSelectTeams");
                phone.Do("tap createArticleSave");
                Assert.Contains("toast: News And Update created Successfully.", phone.WaitFor("toast:"));
                phone.Do("tap imgSave");                                      // the next news starts with no image
                phone.Do("tap linearlayout_newslist");
                phone.Do("type createArticleTitle Road repair photos");
                PickGroup(phone, "editSelectTeams");
                // This second article is refused, which proves the image from the first article
                // was not carried over.
                Assert.Contains("toast: Please Select an Image...", phone.Do("tap createArticleSave"));
            }
            OnMembersWall("Road repair news");
            // The hub client uses the admin's token, so the wall data is read as the sender
            // receives it.
            using var socket = new HubClient(f.Server, LiveUpdateTests.TokenOf(f, "9876543210"));
            socket.Call("GetWallDataAsync", "");
            // [^}]* keeps both fields inside one JSON object, so the text and the category must
            // belong to the same article.
            Assert.Matches("\"DetailedData\":\"Work starts on Monday.\"[^}]*\"Category\":\"1e000000-0000-0000-0000-000000000001\"",
                socket.Receive("GetWallDataResponse")[1]["Articles"].ToJsonString());   // Local News, the category shown first
        }

        [Fact]
        public void BenefitReachesAMembersWall()
        {
            using (var phone = Compose("linearlayout_benefits"))
            {
                phone.Do("type NewsHeadLine_edt Free eye camp");
                phone.Do("type NewsDesc_edt Eye check-up for all members");
                phone.Do("type Website_edt http://camp.example");
                PickPhoto(phone, "Imageupload_Event", f.Photo2);
                PickGroup(phone, "AddSelectGroups_btn");
                phone.Do("tap CreateOrUpdateNews_btn");
                Assert.Contains("toast: Benefit Sent Successfully.", phone.WaitFor("toast:"));
            }
            OnMembersWall("Free eye camp");
        }

        // the video recorded by the camera (list row 0) or taken from the phone's video library (row 1), with a thumbnail
        [Theory]
        [InlineData(0, "Recorded ward meeting", true)]
        [InlineData(1, "Library clip of the rally", true)]
        [InlineData(1, "Library clip without a cover", false)]
        public void VideoReachesAMembersWall(int source, string title, bool cover)
        {
            using (var phone = Compose("linearlayout_video"))
            {
                phone.Do("pick " + f.Clip);                          // nothing waits: the clip goes into the media store
                phone.Do("type BlogTitle " + title);
                // The action bar's back image opens the video-source list that the next item step
                // chooses from.
                phone.Do("tap actionBarBackimageview");
                phone.Do("item list " + source);
                // The camera path takes a second pick as the recorded result. The library path
                // picks the first grid entry and shares it, which must return to the compose
                // screen.
                if (source == 0) phone.Do("pick " + f.Clip);
                else
                {
                    phone.Do("item grid_view_image_text 0");
                    Assert.Contains("activity: AddVideoActivity", phone.Do("tap imgShare"));
                }
                // Either path must leave the play icon in that image, the sign that a clip is
                // attached.
                Assert.Contains("actionBarBackimageview ImageView image=\"blogplayicon\"", phone.Screen);
                // The cover is optional: the third case sends without one and still expects the
                // post on the wall.
                if (cover) PickPhoto(phone, "ChooseVideoFileFromSource", f.Photo1);
                PickGroup(phone, "selectGroupsTv");
                phone.Do("tap nav_btn");
                Assert.Contains("toast: Your video sent successfully", phone.WaitFor("toast:"));
            }
            OnMembersWall(title);
        }

        [Fact]
        public void PhotoGalleryReachesAMembersWall()
        {
            using (var phone = f.Phone("9876543210"))
            {
                // Both photos go into the media store before the gallery opens, so its grid has
                // entries 0 and 1 to select.
                phone.Do("pick " + f.Photo1);
                phone.Do("pick " + f.Photo2);
                phone.Do("tap imgSave");
                phone.Do("tap linearlayout_gallery");
                phone.Do("item gridViewgallery 0");
                phone.Do("item gridViewgallery 1");
                // The pager reads page 0 of 2, showing that both selected photos were taken along.
                Assert.Contains("GalleryImagesViewPager ViewPager page=\"0/2\"", phone.Do("tap btnRight"));
                phone.Do("type ActivityTitleTxt Festival photos");
                PickGroup(phone, "AddGroupTxt");
                phone.Do("tap NextActionImg");
                Assert.Contains("toast: Successfully sent.", phone.WaitFor("toast:"));
                Assert.Contains("\"Festival photos\"", phone.Screen);             // on the admin's own wall without a pull
            }
            OnMembersWall("Festival photos");
        }

        [Fact]
        public void KnowledgeGameReachesAMembersWall()
        {
            using (var phone = Compose("linearlayout_knowledge"))
            {
                phone.Do("type surveyquestion Which city is the capital of Telangana?");
                // Each add_group tap adds one answer field, and the second field is addressed as
                // #1.
                phone.Do("tap add_group");
                phone.Do("type txtSurveyQuestion Hyderabad");
                phone.Do("tap add_group");
                phone.Do("type txtSurveyQuestion#1 Warangal");
                // Selects the first option; the radio button must read checked.
                Assert.Contains("Singlecheckbox RadioButton checked", phone.Do("tap Singlecheckbox#0"));
                // Here the second add_group control, not the first, opens the group picker.
                PickGroup(phone, "add_group#1");
                phone.Do("tap top_3_dots");
                Assert.Contains("toast: Knowledge Game Created Successfully.", phone.WaitFor("toast:"));
            }
            OnMembersWall("Which city is the capital of Telangana?");
        }

        // each compose screen refuses to send what its checks find missing, with its own message
        [Theory]
        [InlineData("linearlayout_newslist", "type createArticleTitle Water news", "editSelectTeams", "createArticleSave", "Please Select an Image...")]
        [InlineData("linearlayout_benefits", "type NewsHeadLine_edt Free camp", "AddSelectGroups_btn", "CreateOrUpdateNews_btn", "Please enter description")]
        [InlineData("linearlayout_video", "type BlogTitle Removed clip;tap actionBarBackimageview;item list 0;pick {clip};tap Delete_Videorecord;tap button1", "selectGroupsTv", "nav_btn", "Please Provide Gallery")]
        [InlineData("linearlayout_gallery", "back;pick {photo};tap imgSave;tap linearlayout_gallery", "", "btnRight", "Select Gallery")]
        [InlineData("linearlayout_knowledge", "type surveyquestion Capital?;tap add_group;type txtSurveyQuestion Vizag;tap add_group;type txtSurveyQuestion#1 vizag", "add_group#1", "top_3_dots", "Please provide unique options")]
        [InlineData("linearlayout_knowledge", "type surveyquestion Capital?;tap add_group;type txtSurveyQuestion Vizag", "add_group#1", "top_3_dots", "Please enter at least 2 options for knowledge game question")]
        public void ComposeScreensRefuseWhatTheirChecksFindMissing(string row, string steps, string groups, string submit, string message)
        {
            using var phone = Compose(row);
            // Steps are split on semicolons, and {photo} and {clip} are replaced with the
            // fixture's file paths before each step runs.
            foreach (var step in steps.Split(';')) phone.Do(step.Replace("{photo}", f.Photo1).Replace("{clip}", f.Clip));
            // The gallery case has no group step, so an empty groups value skips PickGroup.
            if (groups.Length > 0) PickGroup(phone, groups);
            var screen = phone.Do("tap " + submit);
            Assert.Contains("toast: " + message, screen);
            // The refusal must show only the toast, with no dialog.
            Assert.DoesNotContain("dialog: Dialog", screen);
        }

        [Fact]
        public void AGameAddressCityTappedBeforeItsStateAsksForTheState()
        {
            using var phone = Compose("linearlayout_knowledge");
            phone.Do("tap title_layout");
            // City is tapped while no state has been chosen, so the state field gets the error and
            // the city list must not open.
            var screen = phone.Do("tap city");
            Assert.Contains("statetext TextView error=\"please select state.\"", screen);
            Assert.DoesNotContain("CityActivity", screen);
        }

        [Fact]
        public void GameAddressComesFromTheNearestPlaceAndAPickedStateListsOnlyItsCities()
        {
            using var phone = f.Phone("9876543210");
            // The location is set before the knowledge screen opens, so the address is filled from
            // it when the screen appears.
            phone.Do("gps 17.40 78.50");
            phone.Do("tap imgSave");
            phone.Do("tap linearlayout_knowledge");
            Assert.Contains("surveyaddress TextView text=\"Hyderabad, Telangana, India,", phone.WaitFor("Hyderabad"));
            PickGroup(phone, "add_group#1");                         // the groups first, then the address
            phone.Do("tap title_layout");
            var states = phone.Do("tap state");
            // Uses the same counting as PickGroup: the markers before the state's name, minus two,
            // give its zero-based row in the search list.
            int ap = states.Substring(0, states.IndexOf("text=\"Andhra Pradesh\"")).Split("textViewQuestion").Length - 2;
            Assert.Contains("state TextView text=\"Andhra Pradesh\"", phone.Do("item searchList " + ap));
            phone.Do("tap city");
            var cities = phone.WaitFor("activity: CityActivity");
            foreach (var c in new[] { "Visakhapatnam", "Vijayawada", "Guntur", "Tirupati" }) Assert.Contains("text=\"" + c + "\"", cities);
            // Hyderabad, the place found from the location, must not be listed once another state
            // is picked.
            Assert.DoesNotContain("Hyderabad", cities);
        }
    }

    /// <summary>
    /// Writes the test files once into a new temporary directory. Each field is assigned inside its
    /// write call, so the stored path is the one written.
    /// </summary>
    public sealed class Post2Fixture : HomeFixture
    {
        public readonly string Photo1, Photo2, Clip;

        public Post2Fixture()
        {
            var dir = Directory.CreateTempSubdirectory("post2").FullName;
            // an 8x8 PNG and a few bytes standing for a recorded clip
            var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEklEQVR4nGP4z8CAFWEXHbQSACj/P8Fu7N9hAAAAAElFTkSuQmCC");
            File.WriteAllBytes(Photo1 = Path.Combine(dir, "photo1.png"), png);
            // Both photos have identical content and differ only in file name.
            File.WriteAllBytes(Photo2 = Path.Combine(dir, "photo2.png"), png);
            File.WriteAllBytes(Clip = Path.Combine(dir, "clip.mp4"), new byte[2000]);
        }
    }
}
