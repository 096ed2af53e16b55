/*
 * Plain link record pairing one level id with one group id.
 */
using System;

namespace Project9Entities.OperationalEntities
{
    public class Level2Group
    {
        public Guid LevelId { get; set; }
        public Guid GroupId { get; set; }
    }
}
