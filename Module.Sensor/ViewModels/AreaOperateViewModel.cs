/*
 * Edits one area, a name plus a map image, as a working copy in CurrentArea, either a new area or
 * an existing one depending on IsEditing. A picked image is copied into the application's
 * AreaImage folder and CurrentArea points at it. ResetAreaInfo and SaveAreaInfo then read from or
 * write to the area lists shared through SensorMediator.
 */
using System.IO;
using System.Linq;
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Module.Sensor.Models;
using System;

namespace Module.Sensor.ViewModels
{
  public class AreaOperateViewModel : SensorViewModelBase
  {
    /// <summary>
    /// Pack URI for the same folder as phyPath, resolved against the application's site of origin;
    /// this form is what ImgUrl stores.
    /// </summary>
    private string absPath = "pack://siteoforigin:,,,/Resources/AreaImage/";
    private string phyPath = Environment.CurrentDirectory + "\\Resources\\AreaImage\\";

    public bool IsEditing { get; set; }

    #region 属性

    private string operateName;

    public string OperateName
    {
      get { return operateName; }
      set { operateName = value; RaisePropertyChanged("OperateName"); }
    }

    private Area currentArea;

    public Area CurrentArea
    {
      get { return currentArea; }
      set { currentArea = value; RaisePropertyChanged("CurrentArea"); }
    }
    #endregion

    #region 构造函数
    public AreaOperateViewModel()
    {
      CurrentArea = new Area();
      CurrentArea.ImgUrl = "";
    }
    #endregion

    #region 函数

    public bool OpenFileSelectWindow(string windowTitle)
    {
      var fileSelectWindow = new FileSelectWindow();
      fileSelectWindow.ShowWindow(windowTitle, CurrentWindow);

      // The file is copied under its own name only if that name is not already in the folder, so
      // images with the same file name share one stored copy.
      if (fileSelectWindow.DialogResult.Value)
      {
        string phyImgUrl = phyPath + fileSelectWindow.SelectedItem.FileName;

        string absImgUrl = absPath + fileSelectWindow.SelectedItem.FileName;

        if (!File.Exists(phyImgUrl))
        {
          File.Copy(fileSelectWindow.SelectedItem.FullName, phyImgUrl, false);
        }

        try
        {
          CurrentArea.ImgUrl = absImgUrl;
        }
        catch
        {
        }

        return true;

      }
      return false;
    }

    void ClearCurrentOrg()
    {
      CurrentArea.ImgUrl = "";
      CurrentArea.AreaName = "";
      CurrentArea.AreaId = -1;
    }

    /// <summary>
    /// 重置区域信息
    /// </summary>
    public void ResetAreaInfo()
    {
      // Copies the stored area with the same AreaId back over the working copy, discarding unsaved
      // changes; with no match nothing changes.
      if (IsEditing)
      {
        var area = SensorMediator.Instance.AreaManageAreas.FirstOrDefault(v => v.AreaId == CurrentArea.AreaId);
        if (area != null)
        {
          InfUtility.SetProperties(area, CurrentArea);
        }
      }
      else
      {
        CurrentArea.ImgUrl = "";
        CurrentArea.AreaName = "";
        CurrentArea.AreaId = -1;
      }
    }

    /// <summary>
    /// 保存区域信息
    /// </summary>
    public bool SaveAreaInfo()
    {
      bool result = false;
      if (CurrentArea.AreaName == "")
      {
        ShowPrompt("请输入区域名称！");
      }
      else
      {
        MessageBoxWindow win =
               new MessageBoxWindow(new MessageBoxViewModel()
               {
                 ParentWindow = CurrentWindow,
                 MessageBoxText = InfLang.ProcessingLabel
               });
        win.Show();
        var area = new Area();

        if (IsEditing)
        {
          // With no stored area of this AreaId nothing is written and false is returned.
          area = SensorMediator.Instance.AreaManageAreas.FirstOrDefault(v => v.AreaId == CurrentArea.AreaId);
          if (area != null)
          {
            area.ImgUrl = CurrentArea.ImgUrl;
            area.AreaName = CurrentArea.AreaName;
            // Area 0 is kept in the configuration's MapUri, not in the repository.
            if (area.AreaId == 0)
            {
              Configuration.Instance.MapUri = area.ImgUrl;
              Configuration.Instance.ConfigChange();
            }
            else
            {

              SensorMediator.Instance.Repository.UpdateArea(area);
            }
            win.Close();
            result = true;
          }

        }
        else
        {
          area.ImgUrl = CurrentArea.ImgUrl;
          area.AreaName = CurrentArea.AreaName;
          // The repository assigns the id, then the area joins both shared lists so each view of
          // areas shows it.
          area.AreaId = SensorMediator.Instance.Repository.InsertArea(area);
          SensorMediator.Instance.AreaManageAreas.Add(area);
          SensorMediator.Instance.Areas.Add(area);

          win.Close();
          result = true;
        }


      }

      return result;
    }
    #endregion

  }
}
