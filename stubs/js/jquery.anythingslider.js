/* Stand-in for the jQuery slider plugin: shows one slide of the list at a time and, when autoPlay
   is on, moves on to the next every delay ms, fading it in over animationTime with easing. */
(function ($) {
    $.fn.anythingSlider = function (options) {
        var o = $.extend({ autoPlay: true, delay: 3000, animationTime: 600, easing: 'swing' }, options);
        return this.each(function () {
            var slides = $(this).children('li'), current = 0;
            slides.hide().eq(0).show();
            if (o.autoPlay && slides.length > 1) {
                setInterval(function () {
                    slides.eq(current).hide();
                    current = (current + 1) % slides.length;
                    slides.eq(current).fadeIn(o.animationTime, o.easing);
                }, o.delay);
            }
        });
    };
})(jQuery);
