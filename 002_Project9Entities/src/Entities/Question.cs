namespace Project9Entities.Entities
{
    using System;

    /// <summary> A question of a survey, knowledge game or event. </summary>
    public class Question : Project9BaseModel
    {
        public Guid ActivityId { get; set; }
        public string Title { get; set; }
        public string AnswerType { get; set; }
        public int NumberOfOptions { get; set; }
    }
}
