namespace learnmgmt.Models
{
    /// <summary>
    /// Instances are filled from the JSON page text that DocumentViewModel deserializes.
    /// </summary>
    public class Document
    {
        public int id { get; set; }
        public string topic { get; set; }
        public string Description { get; set; }
        public string videourl { get; set; }
        public string Senton { get; set; }
        public string subject_name { get; set; }
        public int RowNumber { get; set; }
        public string Date { get; set; }
        public string Attachment { get; set; }
    }
}
