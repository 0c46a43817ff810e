/*
 * A VK3 reader configured with the VK4 signature and table offset 84.
 */
using MiraTo.DataSource.StageModel;

namespace MiraTo.D3Viewer.Core
{
    class Vk4FilePersister : Vk3FilePersister
    {
        public Vk4FilePersister()
        {
            m_headerSign = 0x5f344b56; // "VK4_"
            m_measCondTableOffset = 84;   // HeaderのSignサイズ変更対応
        }

	}
}
