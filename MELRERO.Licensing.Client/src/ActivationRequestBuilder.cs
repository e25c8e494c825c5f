using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using MELRERO.Core;
using MELRERO.Licensing.Common;
using MELRERO.Licensing.Serialization;
using MELRERO.Licensing.Serialization.V8;

namespace MELRERO.Licensing.Client
{
    /// <summary>
    /// An utility class that allows to build activation requests.
    /// </summary>
    public static class ActivationRequestBuilder
    {
        /// <summary>
        /// Creates activate request from given set of activation keys.
        /// </summary>
        /// <param name="activationKeys">The activation keys.</param>
        /// <param name="productSpecification">The product specifications.</param>
        /// <returns>The activate request.</returns>
        public static ActivateRequest Create(IReadOnlyCollection<ActivationKey> activationKeys, ProductSpecification productSpecification)
        {
            // An empty key list is rejected, so a key request always carries at least one key.
            Argument.NotNullOrEmpty(activationKeys, "activationKeys");
            Argument.NotNull(productSpecification, "productSpecification");

            // Calls into the native library, which throws Win32Exception on failure.
            MachineId machineId = MachineId.Calculate();

            return new ActivateRequest
            {
                ActivationKeys = activationKeys.Select(key => key.Key).ToArray(),
                Machine = machineId.ToDto(),
                Product = productSpecification.ToDto()
            };
        }

        /// <summary>
        /// Writes a text file that holds the data needed to perform isolated machine activation: the activation keys (unless trial) and the machine identity and checksum.
        /// </summary>
        /// <param name="activationKeys">The activation keys.</param>
        /// <param name="filePath">The path to a file that will be created.</param>
        /// <param name="isTrial">Determines whether or not this is a trial license</param>
        /// <param name="productSpecification">The product specifications.</param>
        public static void CreateIsolatedNetworkActivationRequest(IReadOnlyCollection<ActivationKey> activationKeys, bool isTrial, string filePath, ProductSpecification productSpecification)
        {
            // The file is created before any request is built, so a failing fingerprint or
            // argument check can leave a partly written file.
            Argument.NotNullOrEmpty(filePath, "filePath");

            using (StreamWriter output = File.CreateText(filePath))
            {
                ////Trial activation

                if (isTrial == true)
                {
                    // A trial writes only the machine section; activationKeys is ignored.
                    BuildMachineIsolatedActivation(CreateTrial(productSpecification).Machine, output);
                    return;
                }

                // Create rejects an empty key list, so the key section below is always written on
                // this path.
                ActivateRequest request = Create(activationKeys, productSpecification);

                ////Write activation keys if we have any

                if (request.ActivationKeys.Length > 0)
                {
                    output.WriteLine("Activation keys:");
                    output.WriteLine();
                    foreach (string key in request.ActivationKeys)
                    {
                        output.WriteLine(key);
                    }

                    output.WriteLine();
                }

                BuildMachineIsolatedActivation(request.Machine, output);
            }
        }

        /// <summary>
        /// Writes the serialized activation request needed to perform isolated machine activation to a file.
        /// </summary>
        /// <param name="activationKeys">The activation keys.</param>
        /// <param name="filePath">The output file path.</param>
        /// <param name="isTrial">Determines whether or not this is trial activation request.</param>
        /// <param name="productSpecification">The product specifications.</param>
        public static void CreateOfflineActivationRequest(IReadOnlyCollection<ActivationKey> activationKeys, bool isTrial, string filePath, ProductSpecification productSpecification)
        {
            // The request is built before the file is created, so argument or fingerprint failures
            // leave no file behind.
            Argument.NotNullOrEmpty(filePath, "filePath");

            object request = isTrial ? CreateTrial(productSpecification) : (object)Create(activationKeys, productSpecification);

            using (FileStream file = File.Create(filePath))
            {
                // The serializer type must match the runtime type of the request; this output is
                // text XML, unlike the binary encoding used online.
                new DataContractSerializer(isTrial ? typeof(ActivateTrialRequest) : typeof(ActivateRequest)).WriteObject(file, request);
            }
        }

        /// <summary>
        /// Creates trial activation request from given set of activation keys.
        /// </summary>
        /// <param name="productSpecification">The product specifications.</param>
        /// <returns>The activate trial request.</returns>
        public static ActivateTrialRequest CreateTrial(ProductSpecification productSpecification)
        {
            // Trial requests carry only machine and product data, with no activation keys.
            Argument.NotNull(productSpecification, "productSpecification");

            MachineId machineId = MachineId.Calculate();

            return new ActivateTrialRequest
            {
                Machine = machineId.ToDto(),
                Product = productSpecification.ToDto()
            };
        }

        /// <summary>
        /// Identity and checksum are written as Base64 so the file stays plain text.
        /// </summary>
        private static void BuildMachineIsolatedActivation(MachineIdentificationDto machine, TextWriter output)
        {
            output.WriteLine("Machine identity:");
            output.WriteLine();
            output.WriteLine(System.Convert.ToBase64String(machine.Identity));
            output.WriteLine();
            output.WriteLine("Machine checksum:");
            output.WriteLine();
            output.WriteLine(System.Convert.ToBase64String(machine.Checksum));
            output.WriteLine();
        }
    }
}
