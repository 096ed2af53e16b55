namespace Project9Entities.Entities
{
    using System;

    /// <summary> An option of a question, with the votes it has received. </summary>
    public class OptionModel : Project9BaseModel
    {
        public Guid ActivityId { get; set; }
        public Guid QuestionId { get; set; }
        public string Name { get; set; }
        public bool isAnswer { get; set; }
        public long TotalVotesCount { get; set; }
        public long Votes { get; set; }
        public string ImageUrl { get; set; }
        public string GameResult { get; set; }
        public string QueId { get; set; }
        public string Answer { get; set; }
    }
}
