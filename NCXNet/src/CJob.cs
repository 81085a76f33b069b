/*
 * Holds one parsed job: four header values with plain getters and setters, and its bars in the
 * order addBar receives them.
 */
using System.Collections.Generic;

namespace NCXNet
{
    class CJob
    {
        private string m_info;
        private int m_jobNo;
        private string m_identNo;
        private string m_userString;
        /// <summary>
        /// Created together with the job, so getBars never returns null; it hands out this same
        /// list, so changes made through it change the job.
        /// </summary>
        private List<NCXNetBar> m_bars = new List<NCXNetBar>();

        public string getInfo() { return m_info; }
        public void setInfo(string info) { m_info = info; }
        public int getJobNo() { return m_jobNo; }
        public void setJobNo(int jobNo) { m_jobNo = jobNo; }
        public string getIdentNo() { return m_identNo; }
        public void setIdentNo(string identNo) { m_identNo = identNo; }
        public string getUserString() { return m_userString; }
        public void setUserString(string userString) { m_userString = userString; }

        public List<NCXNetBar> getBars() { return m_bars; }
        public void addBar(NCXNetBar bar) { m_bars.Add(bar); }
    }
}
