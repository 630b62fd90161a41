/*
 * Lets a view model type be shown by a view type without hand-written XAML resources.
 * RegisterTemplate builds a DataTemplate through CreateTemplate and stores it in the running
 * application's resources under its DataTemplateKey, so WPF picks that view wherever the view
 * model appears as content.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace SelroLin.Infrastructure.Helpers
{
    public static class DataTemplateManager
    {
        public static void RegisterTemplate(Type viewModelType, Type viewType)
        {
            DataTemplate template = CreateTemplate(viewModelType, viewType);

            var key = template.DataTemplateKey;

            // First registration wins: a later call for the same view model type is ignored, even
            // with a different view.
            if (!System.Windows.Application.Current.Resources.Contains(key))
            {
                System.Windows.Application.Current.Resources.Add(key, template);
            }
        }

        private static DataTemplate CreateTemplate(Type viewModelType, Type viewType)
        {
            // Cria o xaml do template
            string template = string.Format("<DataTemplate DataType=\"{{x:Type vm:{0}}}\"><v:{1} /></DataTemplate>", viewModelType.Name, viewType.Name, viewModelType.Namespace, viewType.Namespace);

            // Realiza o mapeamento dos namespaces
            ParserContext context = new ParserContext();
            // The vm and v prefixes map to each type's CLR namespace and assembly so the parser
            // resolves the short names; e.g. MainViewModel and MainView give <DataTemplate
            // DataType="{x:Type vm:MainViewModel}"><v:MainView /></DataTemplate>.
            context.XamlTypeMapper = new XamlTypeMapper(new string[0]);
            context.XamlTypeMapper.AddMappingProcessingInstruction("vm", viewModelType.Namespace, viewModelType.Assembly.FullName);
            context.XamlTypeMapper.AddMappingProcessingInstruction("v", viewType.Namespace, viewType.Assembly.FullName);
            context.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");
            context.XmlnsDictionary.Add("x", "http://schemas.microsoft.com/winfx/2006/xaml");
            context.XmlnsDictionary.Add("vm", "vm");
            context.XmlnsDictionary.Add("v", "v");

            // Obtém o template
            return (DataTemplate)XamlReader.Parse(template, context);
        }
    }
}
