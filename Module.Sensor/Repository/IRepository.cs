/*
 * Declares the data-access contract for areas, communication links, sensor nodes, sensor messages,
 * alarms and logs, plus one database maintenance member. Areas, links and sensors have insert,
 * update and delete members alongside their queries. Several message queries come in pairs: a
 * count that takes the same filters as a paged list, which adds startIndex and pageSize. Sensors
 * are inserted under a link id and an org id and can be read back by either.
 */
using System;
using System.Collections.Generic;
using Module.Sensor.Models;

namespace Module.Sensor.Repository
{
    public interface IRepository
    {
        int UpdateArea(Area Area);
        int InsertArea(Area Area);
        int DeleteArea(int AreaId);

        /// <summary>
        /// 获取区域
        /// </summary>
        /// <returns></returns>
        IEnumerable<Area> GetAreas();
        IEnumerable<Link> GetLinks();
        /// <summary>
        /// Only insertion returns an int here, while UpdateLink and DeleteLink return void.
        /// </summary>
        int InsertLink(Link Link);
        void UpdateLink(Link Link);
        void DeleteLink(int LinkId);

        /// <summary>
        /// 插入节点
        /// </summary>
        int InsertSensor(int LinkId, int orgId, Module.Sensor.Models.Sensor sensor);
        /// <summary>
        /// ModifySensor and UpdateSensor have identical signatures, so only an implementation tells
        /// them apart.
        /// </summary>
        void ModifySensor(Module.Sensor.Models.Sensor sensor);

        void UpdateSensor(Module.Sensor.Models.Sensor sensor);

        void DeleteSensor(int sensorId);
        /// <summary>
        /// 获取通讯链路中的探头节点
        /// </summary>
        /// <param name="LinkId"></param>
        /// <returns></returns>
        IEnumerable<Module.Sensor.Models.Sensor> GetSensorsByLinkId(int LinkId);

        IEnumerable<Module.Sensor.Models.Sensor> GetSensorsByOrgId(int orgId);

        void DeleteUnSensorMessage();

        /// <summary>
        /// The states and time range arrive as strings, unlike the DateTime filters of the other
        /// message queries.
        /// </summary>
        int GetPrintSensorMessagesCount(string states,string startTime,string endTime);
        IEnumerable<SensorMessage> GetPrintSensorMessages(string states, string startTime, string endTime, int startIndex, int pageSize);

        /// <summary>
        /// Pass the same filters as GetSensorMessages so the count matches the list being paged.
        /// </summary>
        int GetSensorMessagesCount(bool isBlur, string position, int stateId, DateTime start, DateTime end);
        IEnumerable<SensorMessage> GetSensorMessages(bool isBlur, string position, int stateId, DateTime start, DateTime end, int startIndex, int pageSize);

        int GetSensorMessageCountBySensorId(int sensorId, int stateId, DateTime start, DateTime end);
        IEnumerable<SensorMessage> GetSensorMessageBySensorId(int sensorId, int stateId, DateTime start, DateTime end, int startIndex, int pageSize);

        /// <summary>
        /// 删除探头数据
        /// </summary>
        void DeleteSensorMessage(DateTime date);

        void DeleteSensorAlarm(DateTime date);

        void DeleteLog(DateTime date);


        /// <summary>
        /// GetSensorAlarmCountList
        /// </summary>
        /// <returns></returns>
        IEnumerable<SensorAlarm> GetSensorAlarmCountList(int alarmType,DateTime start,DateTime end);



        /// <summary>
        /// The alarm summaries filter by alarm type and a DateTime range, unlike
        /// GetSensorAlarmByAreaList, which takes no filters.
        /// </summary>
        IEnumerable<SensorAlarm> GetSensorAlarmTimesList(int alarmType, DateTime start, DateTime end);

        IEnumerable<SensorAlarm> GetSensorAlarmAreaList(int alarmType, DateTime start, DateTime end);


        IEnumerable<SensorAlarm> GetSensorAlarmByAreaList();

        void VacuumDb();
    }
}
