/*
 * A plain holder for one macro record: two strings (ident and parent), three doubles (x1, y1,
 * height1) and two ints (xMirror and side). Each has a get/set pair that stores the value as given
 * and checks nothing. Strings never set read as null, and numbers never set read as zero.
 */
namespace NCXNet
{
    class Macro
    {
        private string m_macroIdent;
        private string m_parent;
        private double m_x1;
        private double m_y1;
        private double m_height1;
        private int m_xMirror;
        private int m_side;

        public string getMacroIdent() { return m_macroIdent; }
        public void setMacroIdent(string macroIdent) { m_macroIdent = macroIdent; }
        public string getParent() { return m_parent; }
        public void setParent(string parent) { m_parent = parent; }
        public double getX1() { return m_x1; }
        public void setX1(double x1) { m_x1 = x1; }
        public double getY1() { return m_y1; }
        public void setY1(double y1) { m_y1 = y1; }
        public double getHeight1() { return m_height1; }
        public void setHeight1(double height1) { m_height1 = height1; }
        public int getXMirror() { return m_xMirror; }
        public void setXMirror(int xMirror) { m_xMirror = xMirror; }
        public int getSide() { return m_side; }
        public void setSide(int side) { m_side = side; }
    }
}
