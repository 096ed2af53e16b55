/*
 * Holds an attachment's name, description, URL and type on top of Project9BaseModel.
 */
namespace Project9Entities.Entities
{
    using System;

    public class Attachment : Project9BaseModel
    {
        public String Name { get; set; }
        public String Description { get; set; }
        public String URL { get; set; }
        public String Type { get; set; }
    }
}
