/*
 * Runs DbRepository against the test database that TestDatabase.Prepare readies. One test takes a
 * camera and its presets through insert, read, update and delete. The other seeds Sensor rows
 * directly with NonQueryExecuter and checks the display names GetSensors builds from them.
 */
using System.Linq;
using DbAccess;
using Infrastructure;
using Module.Camera.Models;
using Module.Camera.Repository;
using Xunit;

namespace Tests.Camera
{
    public class CameraRepositoryTests
    {
        public CameraRepositoryTests()
        {
            // xUnit builds a new instance of the class for each test, so Prepare runs before every
            // test.
            TestDatabase.Prepare();
        }

        [Fact]
        public void CameraAndItsPresetsAreStoredChangedAndDeleted()
        {
            var repository = new DbRepository();
            var camera = new Module.Camera.Models.Camera { CameraName = "Gate", BrandName = "NetViewX网络视频", IPAddress = "127.0.0.1", Port = 5000, UserName = "u", Password = "p", Channel = 2 };

            // InsertCamera returns the new row's id. The test writes it back onto the object
            // because UpdateCamera, the presets and DeleteCamera all find the row by that id.
            camera.CameraId = repository.InsertCamera(camera);

            Assert.True(camera.CameraId > 0);
            var stored = repository.GetCameras().Single(c => c.CameraId == camera.CameraId);
            Assert.Equal("127.0.0.1", stored.IPAddress);
            Assert.Equal(5000, stored.Port);
            Assert.Equal(2, stored.Channel);
            camera.CameraName = "North gate";
            Assert.Equal(1, repository.UpdateCamera(camera));
            Assert.Equal("North gate", repository.GetCameras().Single(c => c.CameraId == camera.CameraId).CameraName);

            // The last preset index is 0 while the camera has no presets, and 2 once presets 1 and
            // 2 are stored.
            Assert.Equal(0, repository.SelectLastPresetIndexQuery(camera.CameraId));
            var first = new CameraSensor { CameraId = camera.CameraId, PresetIndex = 1, PresetName = "Tank" };
            first.Id = repository.InsertCameraSensor(first);
            var second = new CameraSensor { CameraId = camera.CameraId, PresetIndex = 2, PresetName = "Pump" };
            second.Id = repository.InsertCameraSensor(second);
            Assert.True(second.Id > first.Id && first.Id > 0);
            Assert.Equal(2, repository.SelectLastPresetIndexQuery(camera.CameraId));

            // Only SensorId changes here, so UpdateCameraSensor is expected to report exactly one
            // affected row.
            second.SensorId = 7;
            Assert.Equal(1, repository.UpdateCameraSensor(second));
            Assert.Equal(7, repository.GetCameraSensors().Single(s => s.Id == second.Id).SensorId);

            Assert.Equal(1, repository.DeleteCameraSensor(first.Id));
            Assert.Equal(new[] { second.Id }, repository.GetCameraSensors().Where(s => s.CameraId == camera.CameraId).Select(s => s.Id));

            // Deleting the camera also removes its remaining preset, as the final assertion
            // checks.
            Assert.Equal(1, repository.DeleteCamera(camera.CameraId));
            Assert.DoesNotContain(repository.GetCameras(), c => c.CameraId == camera.CameraId);
            Assert.DoesNotContain(repository.GetCameraSensors(), s => s.CameraId == camera.CameraId);
        }

        [Fact]
        public void SensorsAreNamedByPositionAndNumber()
        {
            NonQueryExecuter.Execute("insert into Sensor (SensorNo, Position, GasName, GasUnit) values (?, ?, ?, ?)", "S-9", "Boiler", "CH4", "%LEL");
            // This sensor has an empty Position and no unit. Its name is the bare number "S-10",
            // while the one with a position becomes "Boiler(S-9)".
            NonQueryExecuter.Execute("insert into Sensor (SensorNo, Position, GasName) values (?, ?, ?)", "S-10", "", "CO");
            try
            {
                var sensors = new DbRepository().GetSensors().ToList();

                var boiler = sensors.Single(s => s.Name == "Boiler(S-9)");
                Assert.True(boiler.Id > 0);
                Assert.Equal("CH4", boiler.GasName);
                Assert.Equal("%LEL", boiler.GasUnit);
                Assert.Contains(sensors, s => s.Name == "S-10" && s.GasName == "CO");
            }
            finally
            {
                // Both seeded rows are removed even when an assertion fails, so the fixed sensor
                // numbers do not remain for later tests.
                NonQueryExecuter.Execute("delete from Sensor where SensorNo in (?, ?)", "S-9", "S-10");
            }
        }
    }
}
