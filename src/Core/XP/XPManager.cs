/*
 * Keeps the player's XP as a plain int on the singleton: GiveXP adds any amount, negative ones
 * too, and GetXP returns the total.
 */
using Core.Utils;

namespace Core.XP
{
    /// <summary>
    /// Holds the player's XP.
    /// </summary>
    public class XPManager : MonoSingleton<XPManager>
    {
        private int m_xp;

        protected override void Init()
        {
        }

        public int GetXP()
        {
            return m_xp;
        }

        public void GiveXP(int amount)
        {
            m_xp += amount;
        }
    }
}
