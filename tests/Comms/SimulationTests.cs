/*
 * Loads SimulatorBase and checks the answers it gives to request strings for the SYSTEM_EOBD ECU.
 * The cases are a plain answer, an index with no answer, an unknown request, answers that change
 * on repeat, and a request that changes later answers. Each test builds its own simulator through
 * LoadSimulation.
 */
using System;
using System.IO;
using Brinetra.ThreeG.DataTypes;
using Brinetra.ThreeG.Runtime.CommsFramework.Simulation;
using Xunit;

namespace Tests.Comms
{
    public class SimulationTests
    {
        private static SimulatorBase LoadSimulation()
        {
            string directory = Environment.CurrentDirectory;
            // The simulator is built while the current directory is the assembly's folder, so
            // relative paths it opens resolve there; finally restores the old directory even if
            // construction throws.
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(SimulationTests).Assembly.Location);
            try
            {
                return new SimulatorBase();
            }
            finally
            {
                Environment.CurrentDirectory = directory;
            }
        }

        private static string Hex(Message message)
        {
            // Formats only the first Length bytes as space-separated hex; for example, bytes 0x41,
            // 0x00 become "41 00". A null message gives null, so a missing answer can be checked
            // with Assert.Null.
            return message == null ? null : BitConverter.ToString(message.Data, 0, message.Length).Replace("-", " ");
        }

        [Fact]
        public void TheSimulationAnswersFromSimulationXml()
        {
            SimulatorBase simulator = LoadSimulation();
            Assert.Equal("SYSTEM_EOBD", simulator.EcuMnemonic);
            Assert.Equal("41 00 98 3B 80 13", Hex(simulator.GetResponseMsg("01 00", "SYSTEM_EOBD", 0)));
            // With 1 as the last argument, the same request gets no answer.
            Assert.Null(simulator.GetResponseMsg("01 00", "SYSTEM_EOBD", 1));
            Assert.Null(simulator.GetResponseMsg("22 F1 90", "SYSTEM_EOBD", 0));
        }

        [Fact]
        public void ACyclicAnswerRepeatsAndAConditionChangesLaterAnswers()
        {
            SimulatorBase simulator = LoadSimulation();
            Assert.Equal("41 0C 0C 30", Hex(simulator.GetResponseMsg("01 0C", "SYSTEM_EOBD", 0)));
            // The same request asked twice gets different data, so each call moves the simulation
            // on.
            Assert.Equal("41 0C 0C 58", Hex(simulator.GetResponseMsg("01 0C", "SYSTEM_EOBD", 0)));
            Assert.Equal("43 02 03 00 01 71", Hex(simulator.GetResponseMsg("03", "SYSTEM_EOBD", 0)));
            Assert.Equal("44", Hex(simulator.GetResponseMsg("04", "SYSTEM_EOBD", 0)));
            // After the 04 request, 03 gets a different answer, and that answer repeats.
            Assert.Equal("43 00", Hex(simulator.GetResponseMsg("03", "SYSTEM_EOBD", 0)));
            Assert.Equal("43 00", Hex(simulator.GetResponseMsg("03", "SYSTEM_EOBD", 0)));
        }
    }
}
