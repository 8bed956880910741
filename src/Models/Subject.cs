/*
 * Gives each subject a display color taken from a fixed palette, advancing on every read.
 */
namespace learnmgmt.Models
{
    public class Subject
    {
        public string color
        {
            get
            {
                return GetColorCode();
            }
        }

        string GetColorCode()
        {
            string[] colors = new string[] { "#9213ff", "#fb3f4d", "#fda625", "#1cbe47", "#1380ff", "#e93efc", "#0cc3a5", "#7f818e", "#333cff", "#ff3358", "#ff33e6", "#ff6b33", "#3349ff", "#71ff33"};
            // flag is static, so all instances share it: from 0 the first read yields colors[1];
            // at flag 13, 14 % 14 wraps to colors[0].
            if (flag < colors.Length - 1)
            {
                flag = flag + 1;
                return colors[flag];
            }
            else
            {
                flag = flag + 1;
                return colors[flag % colors.Length];
            }
        }

        public string subject_name;
        public string subject_id;
        public static int flag;
    }
}
