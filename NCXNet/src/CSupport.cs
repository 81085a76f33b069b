/*
 * A plain holder for one support: sixteen doubles and an ident string, each with a getter and a
 * setter that do nothing else. No setter checks or derives a value, and no field depends on
 * another. The doubles start at 0 and the ident string at null until they are set. The example
 * program prints each of them through its reflection helper, because they are all numbers or text
 * read by getters without arguments.
 */
namespace NCXNet
{
    class CSupport
    {
        /// <summary>
        /// Offsets along X, Y and Z, plus a second Y value kept in its own field and set on its
        /// own.
        /// </summary>
        private double m_offsetX;
        private double m_offsetY;
        private double m_offsetZ;
        private double m_offsetY2;
        /// <summary>
        /// A group of length, width, height and three translations, all marked S. The group
        /// starting at m_lengthM repeats the same six with the suffix M, and the two groups are set
        /// separately.
        /// </summary>
        private double m_lengthS;
        private double m_widthS;
        private double m_heightS;
        private double m_transXS;
        private double m_transYS;
        private double m_transZS;
        private double m_lengthM;
        private double m_widthM;
        private double m_heightM;
        private double m_transXM;
        private double m_transYM;
        private double m_transZM;
        /// <summary>
        /// Stays null until setIdentNo is called, and the example program then prints it as "".
        /// </summary>
        private string m_identNo;

        public double getOffsetX() { return m_offsetX; }
        public void setOffsetX(double offsetX) { m_offsetX = offsetX; }
        public double getOffsetY() { return m_offsetY; }
        public void setOffsetY(double offsetY) { m_offsetY = offsetY; }
        public double getOffsetZ() { return m_offsetZ; }
        public void setOffsetZ(double offsetZ) { m_offsetZ = offsetZ; }
        public double getOffsetY2() { return m_offsetY2; }
        public void setOffsetY2(double offsetY2) { m_offsetY2 = offsetY2; }
        public double getLengthS() { return m_lengthS; }
        public void setLengthS(double lengthS) { m_lengthS = lengthS; }
        public double getWidthS() { return m_widthS; }
        public void setWidthS(double widthS) { m_widthS = widthS; }
        public double getHeightS() { return m_heightS; }
        public void setHeightS(double heightS) { m_heightS = heightS; }
        public double getTransXS() { return m_transXS; }
        public void setTransXS(double transXS) { m_transXS = transXS; }
        public double getTransYS() { return m_transYS; }
        public void setTransYS(double transYS) { m_transYS = transYS; }
        public double getTransZS() { return m_transZS; }
        public void setTransZS(double transZS) { m_transZS = transZS; }
        public double getLengthM() { return m_lengthM; }
        public void setLengthM(double lengthM) { m_lengthM = lengthM; }
        public double getWidthM() { return m_widthM; }
        public void setWidthM(double widthM) { m_widthM = widthM; }
        public double getHeightM() { return m_heightM; }
        public void setHeightM(double heightM) { m_heightM = heightM; }
        public double getTransXM() { return m_transXM; }
        public void setTransXM(double transXM) { m_transXM = transXM; }
        public double getTransYM() { return m_transYM; }
        public void setTransYM(double transYM) { m_transYM = transYM; }
        public double getTransZM() { return m_transZM; }
        public void setTransZM(double transZM) { m_transZM = transZM; }
        public string getIdentNo() { return m_identNo; }
        public void setIdentNo(string identNo) { m_identNo = identNo; }
    }
}
