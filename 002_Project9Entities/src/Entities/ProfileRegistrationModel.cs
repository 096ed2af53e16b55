/*
 * Groups request models around people: image crop input, crop rectangles, per-device data, and a
 * registration payload that pairs raw image bytes with a People record.
 */
using Project9Entities.OperationalEntities;
using System.Collections.Generic;

namespace Project9Entities.Entities
{
    public class CropHelpModel
    {
        /// <summary>
        /// Can hold several crop specifications alongside one base64 image and its name.
        /// </summary>
        public List<CropImageModel> ImagesList { get; set; }
        public string ImageBase64 { get; set; }
        public string ImageName { get; set; }

    }


    public class CropImageModel
    {
        public int Height { get; set; }
        public string ImageUrl { get; set; }
        public bool IsCustomSize { get; set; }
        public int NewHeight { get; set; }
        public int NewWidth { get; set; }
        public int Width { get; set; }
        public int X1 { get; set; }
        public int X2 { get; set; }
        public int Y1 { get; set; }
        public int Y2 { get; set; }
    }

    public class DeviceData
    {
        public string DeviceId { get; set; }
        public string DeviceToken { get; set; }
        public string DeviceType { get; set; }
        /// <summary>
        /// Per-device counter; a new instance starts at zero.
        /// </summary>
        public int ConsecutiveErrorCount { get; set; }
    }

    public class ProfileRegistrationModel
    {
        /// <summary>
        /// Raw bytes, unlike the base64 string in CropHelpModel.
        /// </summary>
        public byte[] Image { get; set; }
        public People Person { get; set; }
    }
}
