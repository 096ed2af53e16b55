namespace Project9Entities.Helpers
{
    using System.Collections.Generic;
    using Project9Entities.Entities;
    using Project9Web.Entities;

    /// <summary> A post with its parts, as it is sent to the server to be created or updated. </summary>
    public class ActivityHelperModel
    {
        public Activity2Person Activity { get; set; }
        public List<Question> Questions { get; set; }
        public List<OptionModel> Options { get; set; }
        public Article Article { get; set; }
        public byte[] ImageBinaries { get; set; }
        public List<string> Base64ImageStrings { get; set; }
    }
}
