/*
 * Holds the application settings tree: a root object wrapping visualization, data acquisition and
 * sub-board settings, with the first two created by the constructors.
 */
namespace evberix.model
{
    public class AppSettingRoot
    {
        public AppSetting AppSetting { get; set; }


        public AppSettingRoot()
        {
            AppSetting = new AppSetting();
        }
    }

    public class AppSetting
    {
        public VisualizationSetting VisualizationSetting { get; set; }
        public DaqSetting DaqSetting { get; set; }
        /// <summary>
        /// The constructor leaves this one null until something assigns it.
        /// </summary>
        public SubBoardInterface.ISubBoardSetting SubBoardSetting { get; set; }


        public AppSetting()
        {
            VisualizationSetting = new VisualizationSetting();
            DaqSetting = new DaqSetting();
        }


    }

}
