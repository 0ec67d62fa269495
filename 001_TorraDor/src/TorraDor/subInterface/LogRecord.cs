namespace TorraDor.subInterface
{
    /// <summary>
    /// class of configure data
    /// </summary>
    public class Record
    {
        /// <summary>
        /// Fields default to "" so Content += starts from an empty string. A line without a colon
        /// leaves Content as "" rather than null, and TrimEnd then works.
        /// </summary>
        private string id = "";
        /// <summary>
        /// id of message
        /// </summary>
        public string Id
        {
            get { return this.id; }
            set { this.id = value; }
        }
        private string time = "";
        /// <summary>
        /// time of message arisen
        /// </summary>
        public string Time 
        {
            get { return this.time; }
            set { this.time = value; }
        }
        private string content = "";
        /// <summary>
        /// content of message
        /// </summary>
        public string Content
        {
            get { return this.content; }
            set { this.content = value; }
        }
    }

    /// <summary>
    /// 第二个版本的路径表，因为原来的版本无统计功能，ID必须一致
    /// </summary>
    public class ConfigRow
    {
        /// <summary>
        /// All values are kept as strings and default to empty, with no parsing or range checks.
        /// </summary>
        private string id = "";
        /// <summary>
        /// id of attenuation
        /// </summary>
        public string ID
        {
            get { return this.id; }
            set { this.id = value; }
        }
        private string freq = "";
        /// <summary>
        /// frequency
        /// </summary>
        public string Freq
        {
            get { return this.freq; }
            set { this.freq = value; }
        }
        private string attn = "";
        /// <summary>
        /// attn
        /// </summary>
        public string Attn
        {
            get { return this.attn; }
            set { this.attn = value; }
        }
        private string delay="";
        /// <summary>
        /// delay
        /// </summary>
        public string Delay
        {
            get { return this.delay; }
            set { this.delay = value; }
        }
    }

}
