/*
 * Describes one lesson item with a video URL, an optional attachment and display text, and derives
 * view flags and a thumbnail from those two fields. Reading Tumbnail parses the YouTube id out of
 * videourl and stores it in YouTubeId, so YouTubeId stays null until Tumbnail is read or it is set
 * directly.
 */
using System;

namespace learnmgmt.Models
{
    class Video
    {
        public string id { get; set; }
        public string topic { get; set; }
        public string videourl { get; set; }
        public string Senton { get; set; }
        public string subject_name { get; set; }
        public int RowNumber { get; set; }
        public string Date { get; set; }
        public string Attachment { get; set; }
        public string Description { get; set; }
        public string AttachmentUrl { get; set; }
        public string pin_status { get; set; }

        /// <summary>
        /// A null or empty videourl gives a fixed placeholder image without parsing and leaves
        /// YouTubeId untouched.
        /// </summary>
        public string Tumbnail
        {
            get
            {
                if (string.IsNullOrEmpty(this.videourl))
                {
                    return "http://media.example/lessonvideo/images/NoVideo.png";
                }
                else
                {
                    return getYouTubeThumbnail(this.videourl);
                }
            }
        }

        /// <summary>
        /// VideoStatus is the negation of AttachmentStatus: true only when Attachment is null or
        /// empty.
        /// </summary>
        public bool VideoStatus
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Attachment))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        public bool AttachmentStatus
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Attachment))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// True when an attachment exists or no video URL is set; false only for a video with no
        /// attachment.
        /// </summary>
        public bool DocStatus
        {
            get
            {
                if (!string.IsNullOrEmpty(this.Attachment) || string.IsNullOrEmpty(this.videourl))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        private string _YouTubeId;
        public string YouTubeId
        {
            get
            {
                return _YouTubeId;
            }
            set
            {
                _YouTubeId = value;
            }
        }

        public string getYouTubeThumbnail(string YoutubeUrl)
        {
            string VideoID = String.Empty;
            // Only the exact empty string returns early; the Tumbnail getter already filters out
            // null and empty values.
            if (YoutubeUrl == "")
            {
                return "";
            }
            // Takes the text after the first '=' up to the next '&': "watch?v=abc&t=5" gives "abc".
            // A "/v/" URL is left to its own branch, whose query may hold a '=' too.
            if (YoutubeUrl.IndexOf("=") > 0 && YoutubeUrl.IndexOf("/v/") < 0)
            {
                VideoID = YoutubeUrl.Split('=')[1].Split('&')[0];
            }
            else if (YoutubeUrl.IndexOf("/v/") > 0)
            {
                var startIndex = YoutubeUrl.IndexOf("/v/") + 3;
                var uri = YoutubeUrl.Substring(startIndex);
                var endIndex = uri.IndexOf("?");
                VideoID = uri.Substring(0, endIndex == -1 ? uri.Length : endIndex);
            }
            else if (YoutubeUrl.IndexOf('/') >= 0 && YoutubeUrl.IndexOf('/') <= 6)
            {
                VideoID = YoutubeUrl.Split('/')[3];
            }
            else if (YoutubeUrl.IndexOf('/') > 6)
            {
                VideoID = YoutubeUrl.Split('/')[1];
            }
            SetYoutubeVideioID(VideoID);
            return @"http://img.youtube.com/vi/" + VideoID + @"/mqdefault.jpg";
        }

        void SetYoutubeVideioID(string youTubeThumb)
        {
            _YouTubeId = youTubeThumb;
        }
    }
}
