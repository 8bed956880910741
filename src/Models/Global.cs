namespace learnmgmt.Models
{
    public class Global
    {
        public Global()
        {
        }

        /// <summary>
        /// Base addresses for the web services; view models append method names and query strings.
        /// </summary>
        public static string ServiceUrl = "http://learning.example/CampusVideo/service.asmx";
        public static string ClassUrl = "http://learning.example/CampusVideo/classes.asmx";
        public static string FileUrl = "http://learning.example/CampusVideo";
    }
}
