/*
 * Checks the chassis calls against the host's native system-module and trigger-manager libraries:
 * one test reads voltages and temperatures, sets a target temperature and the trigger-bus control
 * words, and the other runs a trigger line through reserve, route, clear and release. Both go
 * through static or per-chassis operator objects, and the later steps in each test depend on the
 * state the earlier ones left.
 */
using BELDEVIA.Model.ChassisOp;
using Xunit;

namespace BELDEVIA.Tests
{
    /// <summary>
    /// Chassis sensors and trigger lines through the PXISA system module and trigger manager
    /// libraries the registry names (stand-ins in stubs/native/PXISA_*.c).
    /// </summary>
    [Collection("host")]
    public class ChassisOpTests
    {
        [Fact]
        public void ChassisSensorsAreReadAndTargetTemperatureIsSetThroughTheSystemModule()
        {
            // Readings are compared to three decimals, so 5.0124 would still pass as 5.012.
            ChassisVoltage volts = ChassisInfoOperator.ReadVoltages("Chassis1");
            Assert.Equal(5.012, volts.Voltage_5V, 3);
            Assert.Equal(-11.987, volts.Voltage_N12V, 3);

            ChassisInfoOperator.SetTargetTemperature("Chassis1", 40.7);
            // The readback is 40 for a set value of 40.7, so the target comes back without its
            // fraction; each ReadTemperatures call is a fresh read.
            Assert.Equal(40, ChassisInfoOperator.ReadTemperatures("Chassis1").TargetTemperatureRD);
            Assert.Equal(31.2, ChassisInfoOperator.ReadTemperatures("Chassis1").T1, 1);

            // Both control words are written and read back on a second chassis, which keeps this
            // step apart from the temperature state on Chassis1.
            ChassisInfoOperator.SetTrigBusControl("Chassis2", 0x12, 0x34);
            ChassisInfoOperator.GetTrigBusControl("Chassis2", out ushort ctl0, out ushort ctl1);
            Assert.Equal((0x12, 0x34), (ctl0, ctl1));
            // An unknown chassis yields null from ReadVoltages rather than an exception.
            Assert.Null(ChassisInfoOperator.ReadVoltages("Chassis9"));
        }

        [Fact]
        public void TriggerLineIsReservedRoutedAndReleased()
        {
            // The operator is fetched per chassis; this chassis reports a single trigger bus,
            // numbered 1.
            TriggerManagerOperator trig = TriggerManagerOperator.GetInstance("Chassis1");
            Assert.Equal(new[] { 1 }, trig.TriggerBusList);
            PXITrigLineInfo info = null;

            trig.SetTrigLineReservation(1, 3, true);
            trig.SetTrigLineRoute(1, 0, 1, 3);
            trig.GetTrigLineInfo(1, 3, ref info);
            Assert.Equal((PXITrigLineState.ReservedRouted, 1, 0), (info.State, info.SrcBus, info.SrcLine));
            // The reservation is recorded under this operator's client label.
            Assert.Equal(TriggerManagerOperator.ClientLabel, info.ClientLabel);

            // The route is cleared before the reservation is released, the reverse of the setup
            // order.
            trig.ClearTrigLineRoute(1, 3);
            trig.SetTrigLineReservation(1, 3, false);
            trig.GetTrigLineInfo(1, 3, ref info);
            // After release the line reads as unconfigured with source bus 0.
            Assert.Equal((PXITrigLineState.Unconfigured, 0), (info.State, info.SrcBus));
            // With the reservation gone, the same route call now fails.
            Assert.Throws<System.Exception>(() => trig.SetTrigLineRoute(1, 0, 1, 3));
        }
    }
}
