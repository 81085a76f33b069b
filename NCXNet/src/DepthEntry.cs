/*
 * A plain holder of four values (an int index, a double depth, a double feed rate and a bool
 * material flag). Each has a get/set pair that stores the argument unchanged and checks nothing.
 */
namespace NCXNet
{
    class DepthEntry
    {
        private int m_index;
        private double m_depth;
        private double m_feedrate;
        private bool m_material;

        public int getIndex() { return m_index; }
        public void setIndex(int index) { m_index = index; }
        public double getDepth() { return m_depth; }
        public void setDepth(double depth) { m_depth = depth; }
        public double getFeedrate() { return m_feedrate; }
        public void setFeedrate(double feedrate) { m_feedrate = feedrate; }
        public bool getMaterial() { return m_material; }
        public void setMaterial(bool material) { m_material = material; }
    }
}
