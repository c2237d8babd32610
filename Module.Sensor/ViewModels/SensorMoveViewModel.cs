/*
 * Moves the checked sensors of one area into another area chosen from the mediator's area list.
 * MoveSensorsTo asks for confirmation, then moves each checked sensor between the area collections
 * on the calling thread. It saves each sensor through the repository on its own task and waits for
 * all of them before reporting success. The caller must set CurrentArea before the move.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Module.Sensor.Models;
using Module.Sensor.Views;

namespace Module.Sensor.ViewModels
{
    public class SensorMoveViewModel : SensorViewModelBase
     {
        /// <summary>
        /// 当前区域
        /// </summary>
        public Area CurrentArea { get; set; }     

        private Area selectedArea;
        public Area SelectedArea
        {
            get { return selectedArea; }
            set
            {
                selectedArea = value;
                RaisePropertyChanged("SelectedArea");
            }
        }

        public ObservableCollection<Area> Areas { get; set; }

        public SensorMoveViewModel()
        {
            this.WindowTitle = LangConfig.MoveLabel;//"变送器调区";
            Areas = SensorMediator.Instance.Areas;
            // Preselects the first area, or null when there are none, which MoveSensorsTo treats
            // as nothing to do.
            SelectedArea = Areas.FirstOrDefault();
        }

        public bool MoveSensorsTo()
        {
            bool isSuccess = false;
            if (SelectedArea == null)
                return isSuccess;

            // When the first sensor already belongs to the target area, the whole move is skipped.
            // CurrentArea must hold at least one sensor at this point.
            var firstSensor = CurrentArea.Sensors.FirstOrDefault();
            if (firstSensor.Area != null&&firstSensor.Area.AreaId == SelectedArea.AreaId)
                return isSuccess;

            var msb = new MessageBoxWindow(new MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = LangConfig.ConfirmMoveSensorLabel, MsgBoxBtnType = InfMessageBoxButton.OKCancel });
            msb.ShowDialog();
            if (msb.Result == InfMessageBoxResult.OK)
            {
                var progress = new MessageBoxWindow(new MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
                progress.Show();

                var saves = new List<Task>();
                // The index advances only past unchecked sensors, because removing a checked one
                // shifts the next sensor into the same index.
                for (var i = 0; i < CurrentArea.Sensors.Count; )
                {
                    var sensor = CurrentArea.Sensors[i];
                    if (!sensor.IsAreaMoveChecked)
                    {
                        i++;
                        continue;
                    }

                    CurrentArea.Sensors.Remove(sensor);

                    // The sensor leaves its old area's list and joins the target's only when the
                    // two areas differ.
                    if (sensor.Area != null && sensor.Area.AreaId != SelectedArea.AreaId)
                        sensor.Area.Sensors.Remove(sensor);

                    if (SelectedArea != null && sensor.Area.AreaId != SelectedArea.AreaId)
                    {
                        SelectedArea.Sensors.Add(sensor);
                        sensor.Area = SelectedArea;
                    }

                    // Each save runs on its own task and clears the sensor's check mark once the
                    // repository call returns.
                    saves.Add(Task.Factory.StartNew(() =>
                    {
                        SensorMediator.Instance.Repository.ModifySensor(sensor);
                        sensor.IsAreaMoveChecked = false;
                    }));
                }

                // The move counts as done only when every save has finished; a failed save throws
                // here, after the progress box is closed.
                try
                {
                    Task.WaitAll(saves.ToArray());
                }
                finally
                {
                    progress.Close();
                }
                // Reached only when every save has finished without throwing.
                isSuccess= true;
            }
            return isSuccess;
        }
    }
}
