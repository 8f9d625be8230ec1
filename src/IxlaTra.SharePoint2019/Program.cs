/*
 * Runs the toolkit from the command line: args[0] is the licence key, "--compatibility" anywhere
 * sets the static CompatibilityMode flag, and all other arguments are item IDs to activate. It
 * loads the licence, prints the requirement states and lists the selection items; only when IDs
 * are given does it also deploy and print the result. It returns 1 for a refused key, for failed
 * checks or for a ModelException from them, and 0 otherwise.
 */
using System;
using System.Linq;

namespace Renrivan.Licensing.Toolkit.Specific
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            MainViewModel.CompatibilityMode = args.Contains("--compatibility");
            var ids = args.Skip(1).Where(a => a != "--compatibility").Select(Guid.Parse).ToList();
            var factory = new ModelFactory();
            // The constructor sets factory.Main to this main model, so it must run before the
            // factory creates any model.
            var main = new MainViewModel(factory);
            var licenseModel = new LicenseModel();
            main.LicenseModel = licenseModel;
            licenseModel.Load(args[0]);
            if (licenseModel.License == null)
            {
                Console.WriteLine("The activation server refused the licence key.");
                return 1;
            }
            try
            {
                var requirements = factory.CreateRequirements();
                var passed = requirements.Check();
                foreach (var state in requirements.CheckStates)
                    Console.WriteLine(state);
                if (!passed)
                    return 1;
            }
            catch (ModelException e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
            var viewModel = new SelectionViewModel();
            viewModel.Loaded += (sender, e) =>
            {
                foreach (var item in viewModel.Items)
                    Console.WriteLine("{0} {1} ({2}) activated: {3}, freed: {4}", item.Id, item.Name, item.Description, item.Activated, item.Freed);
                Console.WriteLine("Foreign activations: {0}", viewModel.ForeignActivations);
            };
            factory.CreateSelection().Load(licenseModel.License, viewModel);
            if (ids.Count == 0)
                return 0;
            foreach (var item in viewModel.Items)
                item.Activate = ids.Contains(item.Id);
            Console.WriteLine(factory.CreateDeployment().Deploy(licenseModel.License, viewModel.Items));
            return 0;
        }
    }
}
